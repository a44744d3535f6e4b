using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldTests : EngineTest
    {
        [Fact]
        public void DoorTakesOneC4ThatBlowsItAway()
        {
            var door = new GameObject("Door");
            var mesh = new GameObject("DoorMesh");
            mesh.transform.parent = door.transform;
            var charge = new GameObject("C4");
            charge.transform.parent = door.transform;
            var c4 = charge.AddComponent<C4Controller>();
            c4.AudioSource = charge.AddComponent<AudioSource>();
            c4.ExplosionPrefab = new GameObject("Explosion");
            c4.MeshObject = charge;
            charge.SetActive(false);
            var rotatedDoor = door.AddComponent<RotatedDoor>();
            rotatedDoor.DoorMesh = mesh;
            rotatedDoor.C4 = c4;

            rotatedDoor.PlaceC4();
            rotatedDoor.PlaceC4();
            Assert.True(rotatedDoor.C4Placed);
            Assert.True(charge.activeSelf);

            Engine.Run(7.9f);
            Assert.True(door);
            Assert.True(mesh.activeSelf);
            Engine.Run(0.5f);
            Assert.False(mesh.activeSelf);
            Engine.Run(1.2f);
            Assert.False(door);
        }
    }
}
