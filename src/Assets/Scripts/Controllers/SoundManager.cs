/*
 * Maps short sound names to asset paths under Resources and plays the matching clips on request.
 * Start fills _soundPaths, loads each path's clip into _sounds under the same key, then sets
 * _isInitialized. PlaySound does nothing until that flag is set. Callers pass a name and may pass
 * an AudioSource and a volume; without a source, the player's source is used at that volume. Clips
 * play through PlayOneShot, so overlapping calls on one source layer instead of cutting each other
 * off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers {
    public class SoundManager : MonoBehaviour {
        /// <summary>
        /// Used by PlaySound whenever the caller gives no source; each such call overwrites its
        /// volume.
        /// </summary>
        public AudioSource PlayerSoundSource;

        /// <summary>
        /// Set only at the end of Start; any PlaySound call made before then is dropped.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Sound name to Resources path. Entries are added only in Start.
        /// </summary>
        private Dictionary<string, string> _soundPaths = new Dictionary<string, string>();
        /// <summary>
        /// Sound name to loaded clip. A key holds null when Resources.Load found no clip at its
        /// path.
        /// </summary>
        private Dictionary<string, AudioClip> _sounds = new Dictionary<string, AudioClip>();

        void Start () {
            // Callers pass keys, not paths. Several keys may lead to one kind of asset; for
            // example, bullet_hit_concrete loads wood_hit.
            _soundPaths["ground_step_0"] = "Sounds/Player/Footsteps/dirt_footsteps_1";
            _soundPaths["ground_step_1"] = "Sounds/Player/Footsteps/dirt_footsteps_2";

            _soundPaths["swimming"] = "Sounds/Player/Footsteps/swimming";
            _soundPaths["breathing_underwater"] = "Sounds/Player/Footsteps/breathing_underwater";

            _soundPaths["bullet_hit_wood"] = "Sounds/BulletHits/bullet_hit_wood";
            _soundPaths["bullet_hit_body"] = "Sounds/BulletHits/body";
            _soundPaths["bullet_hit_concrete"] = "Sounds/BulletHits/wood_hit";
            _soundPaths["cut_bush"] = "Sounds/BulletHits/cut_bush";
            _soundPaths["bullet_hit_metal"] = "Sounds/BulletHits/metal";
            _soundPaths["bullet_hit_dirt"] = "Sounds/BulletHits/bullet_hit_dirt";

            _soundPaths["bear_attack"] = "Sounds/Animals/bear_attack";
            _soundPaths["bear_dead"] = "Sounds/Animals/bear_dead";

            _soundPaths["boar_attack"] = "Sounds/Animals/boar_attack";
            _soundPaths["boar_dead"] = "Sounds/Animals/boar_dead";

            _soundPaths["player_hurt"] = "Sounds/Player/player_hurt";
            _soundPaths["player_dead"] = "Sounds/Player/player_dead";
            _soundPaths["player_drink"] = "Sounds/Player/player_drink";
            _soundPaths["player_eat"] = "Sounds/Player/player_eat";
            _soundPaths["player_oh_yeah"] = "Sounds/Player/player_oh_yeah";
            _soundPaths["player_yes"] = "Sounds/Player/player_yes";
            _soundPaths["player_ha_ha"] = "Sounds/Player/player_ha_ha";
            _soundPaths["head_hit"] = "Sounds/Player/head_hit";
            _soundPaths["write_diary"] = "Sounds/Player/write_diary";
            _soundPaths["open_book"] = "Sounds/Player/open_book";
            _soundPaths["close_book"] = "Sounds/Player/close_book";
            _soundPaths["bowstring"] = "Sounds/Player/bowstring";
            _soundPaths["arrow"] = "Sounds/Player/arrow";
            _soundPaths["fire"] = "Sounds/fire";
            _soundPaths["break_weapon"] = "Sounds/Player/break_weapon";

            _soundPaths["colt_shoot"] = "Sounds/Player/colt_shoot";
            _soundPaths["colt_reload"] = "Sounds/Player/colt_reload_2";
            _soundPaths["colt_dry"] = "Sounds/Player/colt_dry";

            _soundPaths["carbine_shoot"] = "Sounds/Player/carbine_shoot";
            _soundPaths["carbine_reload"] = "Sounds/Player/carbine_reload";

            _soundPaths["start_grenade"] = "Sounds/Player/start_grenade";
            _soundPaths["grenade_explosion"] = "Sounds/Player/grenade_explosion";

            _soundPaths["tree_fall"] = "Sounds/Player/tree_fall";
            _soundPaths["rock_impact"] = "Sounds/Player/rock_impact";

            _soundPaths["thunder"] = "Sounds/Player/Thunder01";

            _soundPaths["mp44_fire_many"] = "Sounds/Player/mp44_fire_many";
            _soundPaths["mp44_fire_one"] = "Sounds/Player/mp44_fire_one";
            _soundPaths["mp44_fire_two"] = "Sounds/Player/mp44_fire_two";

            _soundPaths["zombie_attack"] = "Sounds/Zombies/zombie_attack";
            _soundPaths["zombie_dead"] = "Sounds/Zombies/zombie_dead";
            _soundPaths["zombie_idle"] = "Sounds/Zombies/zombie_idle";
            _soundPaths["zombie_eat"] = "Sounds/Zombies/zombie_eat";

            _soundPaths["wolf_attack"] = "Sounds/Animals/wolf_attack";
            _soundPaths["wolf_die"] = "Sounds/Animals/wolf_die";
            _soundPaths["wolf_howling"] = "Sounds/Animals/wolf_howling";
            _soundPaths["pig"] = "Sounds/Animals/pig";

            _soundPaths["open_chest"] = "Sounds/UI/open_chest";

            _soundPaths["slot_effect"] = "Sounds/SlotMachine/slot_effect";
            _soundPaths["slot_machine_start"] = "Sounds/SlotMachine/slot_machine_start";
            _soundPaths["slot_machine_win"] = "Sounds/SlotMachine/slot_machine_win";

            _soundPaths["camera_shutter"] = "Sounds/camera_shutter";

            // Loads every clip synchronously during Start, storing null for any path that yields
            // no clip.
            foreach (var soundPath in _soundPaths) {
                _sounds[soundPath.Key] = Resources.Load<AudioClip>(soundPath.Value);
            }

            // Set last, so PlaySound never reads a partly filled _sounds.
            _isInitialized = true;
        }

        public void PlaySound(string soundName, AudioSource audioSource = null, float volume = 1f) {
            // A null or empty name plays nothing.
            if (!_isInitialized || string.IsNullOrEmpty(soundName)) {
                return;
            }

            // Volume is applied only to this fallback source. A caller's own source keeps its
            // volume, and the volume argument is ignored for it.
            if (audioSource == null) {
                audioSource = PlayerSoundSource;
                audioSource.volume = volume;
            }

            // Every name registered in Start is already a key here, even when its clip failed to
            // load. A name never registered plays nothing.
            if (_sounds.ContainsKey(soundName)) {
                audioSource.PlayOneShot(_sounds[soundName]);
            } else if (_soundPaths.ContainsKey(soundName)) {
                // Caches the load result, null included, under the same name.
                _sounds[soundName] = Resources.Load<AudioClip>(_soundPaths[soundName]);
                if (_sounds[soundName] != null) {
                    audioSource.PlayOneShot(_sounds[soundName]);
                }
            }
        }
    }
}
