/*
 * Pet subclass that adds no members of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Pets
{
    public class Huskies : Pet {

    }
}
