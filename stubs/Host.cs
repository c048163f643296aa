// Stand-ins for the engine, container and game that load this component.
using System.Reflection;
using Bindito.Core;
using Timberborn.BaseComponentSystem;
using Timberborn.Coordinates;
using Timberborn.Flipping;
using UnityEngine;

namespace UnityEngine {
    public record struct Vector3(float x, float y, float z) {
        public static Vector3 one => new(1f, 1f, 1f);
    }

    public record struct Vector3Int(int x, int y, int z);

    public class Transform {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
    }

    public class GameObject {
        public readonly List<BaseComponent> Components = new();
        public readonly Transform transform = new();

        public T AddComponent<T>() where T : BaseComponent, new() {
            var component = new T { GameObject = this };
            Components.Add(component);
            // This lookup finds only a public parameterless Awake, while Unity also calls a
            // private or protected Awake.
            typeof(T).GetMethod("Awake")?.Invoke(component, null);
            return component;
        }
    }
}

namespace Bindito.Core {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ContextAttribute(string name) : Attribute {
        public string Name { get; } = name;
    }

    public abstract class Configurator {
        readonly List<object> _instances = new();

        protected abstract void Configure();

        protected Binding<T> MultiBind<T>() => new(_instances);

        public static IEnumerable<T> GetInstances<T>(string context) {
            return typeof(Configurator).Assembly.GetTypes()
                .Where(type => type.GetCustomAttributes<ContextAttribute>().Any(attribute => attribute.Name == context))
                .SelectMany(type => {
                    var configurator = (Configurator) Activator.CreateInstance(type, true);
                    configurator.Configure();
                    return configurator._instances.OfType<T>();
                });
        }
    }

    public class Binding<T>(List<object> instances) {
        Func<T> _provider;

        public Binding<T> ToProvider(Func<T> provider) {
            _provider = provider;
            return this;
        }

        public void AsSingleton() => instances.Add(_provider());
    }
}

namespace Timberborn.BaseComponentSystem {
    public class BaseComponent {
        public GameObject GameObject;

        public T GetComponentFast<T>() => GameObject.Components.OfType<T>().FirstOrDefault();
    }
}

namespace Timberborn.EntitySystem {
    public interface IInitializableEntity {
        void InitializeEntity();
    }
}

namespace Timberborn.Coordinates {
    public record struct FlipMode(bool IsFlipped) {
        public static FlipMode Flipped => new(true);

        public Vector3 Transform(Vector3 location, int sizeX) =>
            IsFlipped ? location with { x = sizeX - location.x } : location;
    }

    public static class CoordinateSystem {
        public static Vector3 WorldToGrid(Vector3 world) => world;

        public static Vector3 GridToWorld(Vector3 grid) => grid;
    }
}

namespace Timberborn.BlockSystem {
    public interface IPostTransformChangeListener {
        void OnPostTransformChanged();
    }

    public class Blocks {
        public Vector3Int Size;
    }

    public class BlockObject : BaseComponent {
        public readonly Blocks Blocks = new();
        public bool IsPreview;
        public FlipMode FlipMode;
    }

    public class BuildingModels : BaseComponent, IFlippableModelProvider {
        public List<GameObject> Models { get; } = new();

        public IEnumerable<GameObject> GetModels() => Models;
    }
}

namespace Timberborn.TemplateSystem {
    public class TemplateModule {
        readonly List<Action<GameObject>> _decorators = new();

        public static void Decorate(GameObject entity, string context) {
            foreach (var templateModule in Configurator.GetInstances<TemplateModule>(context)) {
                templateModule._decorators.ForEach(decorate => decorate(entity));
            }
        }

        public class Builder {
            readonly TemplateModule _templateModule = new();

            public void AddDecorator<TSubject, TDecorator>() where TDecorator : BaseComponent, new() {
                _templateModule._decorators.Add(entity => {
                    if (entity.Components.OfType<TSubject>().Any()) {
                        entity.AddComponent<TDecorator>();
                    }
                });
            }

            public TemplateModule Build() => _templateModule;
        }
    }
}
