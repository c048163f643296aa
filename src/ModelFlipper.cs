/*
 * Mirrors a block object's models so they follow its flip mode. Awake captures each model's local
 * position and scale once as defaults, and every later update works from these defaults rather
 * than the current transform, so repeated flips don't build up. Updates run when the entity
 * initializes and after each transform change. Before initialization, they run only while the
 * block object is a preview.
 */
using System.Collections.Generic;
using System.Linq;
using Timberborn.BaseComponentSystem;
using Timberborn.BlockSystem;
using Timberborn.Coordinates;
using Timberborn.EntitySystem;
using UnityEngine;

namespace Timberborn.Flipping {
    public class ModelFlipper : BaseComponent, IInitializableEntity, IPostTransformChangeListener {
        readonly List<FlippableModel> _flippableModels = new();
        BlockObject _blockObject;
        /// <summary>
        /// Stays false until InitializeEntity, so a non-preview object ignores transform changes
        /// that arrive earlier.
        /// </summary>
        bool _isInitialized;

        public void Awake() {
            _blockObject = GetComponentFast<BlockObject>();
            var flippableModels = GetComponentFast<IFlippableModelProvider>().GetModels()
                .Select(model => new FlippableModel(model));
            _flippableModels.AddRange(flippableModels);
        }

        public void InitializeEntity() {
            _isInitialized = true;
            UpdateFlipping();
        }

        public void OnPostTransformChanged() {
            UpdateFlipping();
        }

        public void UpdateFlipping() {
            if (_isInitialized || _blockObject.IsPreview) {
                foreach (var flippableModel in _flippableModels) {
                    UpdateFlipping(flippableModel.Model, flippableModel.DefaultPosition, flippableModel.DefaultScale);
                }
            }
        }

        /// <summary>
        /// Both branches start from the same defaults, so either call fully sets position and scale
        /// whatever the model's previous state.
        /// </summary>
        void UpdateFlipping(GameObject root, Vector3 defaultPosition, Vector3 defaultScale) {
            if (_blockObject.FlipMode.IsFlipped) {
                Flip(root, defaultPosition, defaultScale);
            } else {
                Unflip(root, defaultPosition, defaultScale);
            }
        }

        void Flip(GameObject root, Vector3 defaultPosition, Vector3 defaultScale) {
            // Negative x scale mirrors the model; Unflip restores the captured scale.
            root.transform.localScale = defaultScale with { x = -defaultScale.x };
            // The default position is converted to grid coordinates so FlipMode.Flipped can mirror
            // it across the object's width in blocks (Blocks.Size.x). The result is then converted
            // back to a local position.
            var gridLocation = CoordinateSystem.WorldToGrid(defaultPosition);
            var flippedGridLocation = FlipMode.Flipped.Transform(gridLocation, _blockObject.Blocks.Size.x);
            root.transform.localPosition = CoordinateSystem.GridToWorld(flippedGridLocation);
        }

        static void Unflip(GameObject root, Vector3 defaultPosition, Vector3 defaultScale) {
            root.transform.localScale = defaultScale;
            root.transform.localPosition = defaultPosition;
        }

        /// <summary>
        /// A snapshot taken at construction, whose stored defaults never change afterwards.
        /// </summary>
        readonly struct FlippableModel {
            public Vector3 DefaultPosition { get; }
            public Vector3 DefaultScale { get; }
            public GameObject Model { get; }

            public FlippableModel(GameObject model) {
                Model = model;
                DefaultPosition = model.transform.localPosition;
                DefaultScale = model.transform.localScale;
            }
        }
    }
}
