/*
 * Saved pet data; Position holds x, y, z at indices 0–2.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    public class PetsSaveModel
    {
        public bool Unlocked;
        public List<float> Position;
    }
}
