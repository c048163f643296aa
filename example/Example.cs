/*
 * Builds an entity by hand the way the game would, lets the "Game" template context attach its
 * decorators, then runs entity initialization and prints each model's resulting scale and
 * position.
 */
#:project ../src/Flipping.csproj
// The game's part: places a flipped building 3 cells wide and prints its two models.
using Timberborn.BlockSystem;
using Timberborn.Coordinates;
using Timberborn.EntitySystem;
using Timberborn.TemplateSystem;
using UnityEngine;

var entity = new GameObject();
var blockObject = entity.AddComponent<BlockObject>();
blockObject.Blocks.Size = new Vector3Int(3, 1, 1);
blockObject.FlipMode = FlipMode.Flipped;
var models = entity.AddComponent<BuildingModels>().Models;
models.Add(new GameObject { transform = { localPosition = new Vector3(0.5f, 0f, 0f) } });
models.Add(new GameObject { transform = { localPosition = new Vector3(2f, 0f, 1f) } });
TemplateModule.Decorate(entity, "Game");
// Decorate only adds components, and nothing else here calls InitializeEntity, so this loop is
// what runs it.
foreach (var initializableEntity in entity.Components.OfType<IInitializableEntity>()) {
    initializableEntity.InitializeEntity();
}
foreach (var model in models) {
    Console.WriteLine($"scale {model.transform.localScale}, position {model.transform.localPosition}");
}
