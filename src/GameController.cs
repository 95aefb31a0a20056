/*
 * Holds the player's count and speed choices and runs balloon spawning. StartGame turns the
 * choices into a rise speed and a spawn interval; Update then spawns a random balloon prefab under
 * BallonsRoot each time that interval of real time passes and hands it the speed. Escape ends the
 * round: it hides and empties the root, swaps back to the start panel and shows the banner when
 * ads are on.
 */
using System;
using UnityEngine;

namespace Assets.Plugins.Core
{
    public enum BallsCountE
    {
        Few,
        Normal,
        Many
    }

    public enum BallsSpeedE
    {
        Slow,
        Medium,
        Fast
    }


    public class GameController : MonoBehaviour
    {
        public static GameController I { get; private set; }
        public Transform BallonsRoot;

        public float FastSpeed = 100;
        public float MediumSpeed = 65;
        public float SlowSpeed = 30;

        public float FastSpawn = 0.25f;
        public float NormalSpawn = 0.75f;
        public float SlowSpawn = 1.5f;

        private float _spawnTime;
        private float _realSpeed;

        public GameObject[] BalloonsPrefab;
        public GameObject[] GiftsPrefab;

        private float _lastSpawnTime;
        private void Awake()
        {
            _realSpeed = 0;
            I = this;
        }

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (StartScreenController.I.ShowAds)
                    com.microeyes.admob.AdmobManager.ShowBanner("TopBanner");

                BallonsRoot.gameObject.SetActive(false);
                // true includes inactive objects, needed because the root was just deactivated;
                // the root itself is in the list and is skipped, so only its children are
                // destroyed.
                var transforms = BallonsRoot.GetComponentsInChildren<Transform>(true);
                foreach (var trans in transforms)
                {
                    if (trans != BallonsRoot)
                    {
                        Destroy(trans.gameObject);
                    }
                }

                StartScreenController.I.GamePanel.SetActive(false);
                StartScreenController.I.StartPanel.SetActive(true);
                return;
            }


            if (Time.realtimeSinceStartup - _lastSpawnTime < _spawnTime)
                return;

            SpawnNewBalloon();
        }

        private void SpawnNewBalloon()
        {
            _lastSpawnTime = Time.realtimeSinceStartup;

            var go = (GameObject)Instantiate(BalloonsPrefab[UnityEngine.Random.Range(0, BalloonsPrefab.Length)]);
            
            var trans = go.transform;

            trans.SetParent(BallonsRoot, false);
            trans.localScale = Vector3.one;

            BalloonController bc = trans.GetComponent<BalloonController>();
            bc.Init(_realSpeed);
        }

        public void StartGame(BallsCountE count, BallsSpeedE speed)
        {
            BallonsRoot.gameObject.SetActive(true);
            // Anything not Fast or Medium falls to SlowSpeed, and anything not Many or Normal to
            // SlowSpawn; e.g. Normal count gives 0.75, so a balloon spawns once 0.75 s of real
            // time has passed since the last.
            _realSpeed = speed == BallsSpeedE.Fast ? FastSpeed : speed == BallsSpeedE.Medium ? MediumSpeed : SlowSpeed;
            _spawnTime = count == BallsCountE.Many ? FastSpawn : count == BallsCountE.Normal ? NormalSpawn : SlowSpawn;

            Debug.Log("Start Game: " + count + " " + speed);

        }
    }
}
