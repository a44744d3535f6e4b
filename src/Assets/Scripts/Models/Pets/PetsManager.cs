/*
 * Owns the single pet: restores it from save data, unlocks and spawns it on demand, and moves it
 * back on respawn. The pet is created from FindedPetPrefab at the saved position or the
 * FindedPetPosition marker, and it receives the game manager before it is stored as CurrentPet.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.Pets
{
    public class PetsManager : MonoBehaviour
    {
        public Pet CurrentPet { get; private set; }

        [HideInInspector]
        public bool PetUnlocked { get; private set; }

        [HideInInspector]
        public Vector3 PetPosition { get; private set; }

        public Transform FindedPetPosition;
        
		[Space(10)]
        public Transform PetTargetPoint;

		[Space(10)]
        public GameObject FindedPetPrefab;

        private Pet _findedPetController;
        private GameManager _gameManager;

        /// <summary>
        /// The pet is spawned only on the "SmallIsland" level and only when the
        /// "AnotherPlayerIslands" preference is not true. The HUD pets button is initialised with
        /// false in every case.
        /// </summary>
        public void Init(GameManager gameManager, PetsSaveModel saveModel)
        {
            _gameManager = gameManager;

            if (saveModel != null)
            {
                PetUnlocked = saveModel.Unlocked;
                if (PetUnlocked)
                {
                    PetPosition = new Vector3(saveModel.Position[0], saveModel.Position[1], saveModel.Position[2]);
                }
                if (PetUnlocked && Application.loadedLevelName == "SmallIsland" && !PlayerPrefbsManager.IsTrue("AnotherPlayerIslands", 0))
                {
                    CreatePet(FindedPetPrefab, saveModel);
                }
            }

            _gameManager.Player.MainHud.PetsButton.Init(_gameManager, false);
        }

        public void UnlockPet(GameManager gameManager)
        {

            // Unlocking happens once; later calls do nothing. The game manager passed here
            // replaces the one from Init.
            if (!PetUnlocked)
            {
                _gameManager = gameManager;
                PetUnlocked = true;
                CreatePet(FindedPetPrefab);
                _gameManager.Player.MainHud.PetsButton.Init(_gameManager, true);
            }
        }

        private void CreatePet(GameObject petPrefab, PetsSaveModel savemodel=null)
        {
            var pet = Instantiate(FindedPetPrefab);
            if (savemodel!=null)
            {
                PetPosition = new Vector3(savemodel.Position[0], savemodel.Position[1], savemodel.Position[2]);
            }
            else
            {
                PetPosition = FindedPetPosition.position;
            }
            // Position comes from the save when one is given; rotation always comes from the
            // marker.
            pet.transform.position = PetPosition;
            pet.transform.rotation = FindedPetPosition.rotation;
            _findedPetController = pet.GetComponent<Pet>();
            // Init runs right after Instantiate and so before the pet's Start, which needs the
            // game manager for its Come command.
            _findedPetController.Init(_gameManager);
            CurrentPet = _findedPetController;

        }

        public void RespawnPet()
        {
            // Does nothing when no pet exists; otherwise the pet is moved to the marker and Come
            // also clears the free-walk and heel modes.
            if (CurrentPet != null)
            {
                CurrentPet.transform.position = FindedPetPosition.position;
                CurrentPet.SetState(UI.Pets.PetCommand.Come);
            }
        }
    }
}
