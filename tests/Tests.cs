/*
 * Checks with xUnit that the flipper is attached only to entities holding a model provider, and
 * that it mirrors models for previews and on initialization, working from their starting position.
 */
#:package xunit.v3@3.2.2
#:project ../src/Flipping.csproj
using Timberborn.BlockSystem;
using Timberborn.Coordinates;
using Timberborn.Flipping;
using Timberborn.TemplateSystem;
using UnityEngine;
using Xunit;

public class FlippingTests {
    [Fact]
    public void DecoratesOnlyEntitiesWithAModelProvider() {
        var entity = new GameObject();
        TemplateModule.Decorate(entity, "MapEditor");
        // No component implements the model provider yet, so the decorator's subject check skips
        // this entity.
        Assert.Empty(entity.Components.OfType<ModelFlipper>());
        entity.AddComponent<BuildingModels>();
        TemplateModule.Decorate(entity, "MapEditor");
        Assert.Single(entity.Components.OfType<ModelFlipper>());
    }

    [Fact]
    public void FlipsPreviewsAndInitializedEntitiesFromTheCapturedPosition() {
        var start = new Vector3(0.5f, 0f, 1f);
        var scale = new Vector3(2f, 1f, 1f);
        var model = new GameObject { transform = { localPosition = start, localScale = scale } };
        var entity = new GameObject();
        var blockObject = entity.AddComponent<BlockObject>();
        blockObject.Blocks.Size = new Vector3Int(3, 1, 1);
        blockObject.FlipMode = FlipMode.Flipped;
        entity.AddComponent<BuildingModels>().Models.Add(model);
        TemplateModule.Decorate(entity, "Game");
        var flipper = entity.Components.OfType<ModelFlipper>().Single();
        (Vector3, Vector3) Placed() => (model.transform.localScale, model.transform.localPosition);

        // The block object is not a preview, so a transform change leaves the model as it was.
        flipper.OnPostTransformChanged();
        Assert.Equal((scale, start), Placed());

        blockObject.IsPreview = true;
        flipper.OnPostTransformChanged();
        // A second call must not flip the model back, because it works from the starting position
        // and not the current one, which would give 0.5 again.
        flipper.OnPostTransformChanged();
        // Width 3 mirrors x, so 3 - 0.5 = 2.5, and the x scale is negated from 2 to -2.
        Assert.Equal((new Vector3(-2f, 1f, 1f), new Vector3(2.5f, 0f, 1f)), Placed());

        blockObject.IsPreview = false;
        // The default FlipMode is unflipped, so initialization restores the original scale and
        // position.
        blockObject.FlipMode = default;
        flipper.InitializeEntity();
        Assert.Equal((scale, start), Placed());
    }
}
