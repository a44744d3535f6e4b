/*
 * Plays a blood or sawdust particle effect at a weapon's contact point, chosen by a string tag.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WeaponInteractionPoint : MonoBehaviour
    {
        public ParticleSystem BloodFxParticleGen;
        public ParticleSystem SawdustFxParticleGen;

        /// <summary>
        /// Any tag other than "blood" or "sawdust" does nothing; an inactive effect object is
        /// switched on before Play so the effect can show.
        /// </summary>
        public void Emit(string emitType)
        {
			if (emitType == "blood")
			{
				if (BloodFxParticleGen.gameObject.activeSelf == false)
				{
					BloodFxParticleGen.gameObject.SetActive(true);
				}
				BloodFxParticleGen.Play();
			}
			else if (emitType == "sawdust")
			{
				if (SawdustFxParticleGen.gameObject.activeSelf == false)
				{
					SawdustFxParticleGen.gameObject.SetActive(true);
				}
				SawdustFxParticleGen.Play();
			}
        }
    }
}
