/*
 * Supplies the models that ModelFlipper mirrors when its block object is flipped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Timberborn.Flipping {
    public interface IFlippableModelProvider {
        IEnumerable<GameObject> GetModels();
    }
}
