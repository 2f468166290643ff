/*
 * Builds and drives the level-selection view. Awake binds the return, sound and achievements
 * buttons to callbacks that the owning state assigns and that are skipped while null.
 * FillWithLevels instantiates one prefab per level config into a grid. Each level object has
 * children named by state, and only the child that matches the level's LevelsManager state is
 * shown, labelled with the level number, bound to onLevelClicked and given a background sprite.
 * Start hides and relabels fixed children by index, and Update quits the game on Escape.
 */
using System.Collections.Generic;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;
using Common.Managers.States.UI;

namespace States
{
    public class ChooseLevelStateConnector : UIConnector
    {
        public delegate void OnLevelClicked(LevelConfig levelConfig);
        public delegate void OnReturnClicked();
        public delegate void OnSoundOnOffButtonClicked();
        public delegate void OnAchievementsButtonClicked();

        public GridLayoutGroup levelsGrid;
        public GameObject levelPrefab;

        public ScrollRect scrollRect;

        public Button returnButton;
        public Button soundOnOffButton;
        public Button achievementsButton;

        public OnLevelClicked onLevelClicked;
        public OnReturnClicked onReturnButtonClicked;
        public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
        public OnAchievementsButtonClicked onAchievementsButtonClicked;

        /// <summary>
        /// Caches sprites by icon path, so levels that share an icon load it from Resources only
        /// once per FillWithLevels call. A path that fails to load is cached as null.
        /// </summary>
        Dictionary<string, Sprite> loadedLocationIcons = new Dictionary<string, Sprite>();
        private void Awake()
        {
            soundOnOffButton.onClick.AddListener(() =>
            {
                if (onSoundOnOffButtonClicked != null)
                {
                    onSoundOnOffButtonClicked();
                }
            });

            returnButton.onClick.AddListener(() =>
            {
                if (onReturnButtonClicked != null)
                {
                    Debug.Log("back -----");
                    onReturnButtonClicked();
                }
            });
            achievementsButton.onClick.AddListener(() =>
            {
                if (onAchievementsButtonClicked != null)
                {
                    onAchievementsButtonClicked();
                }
            });
        }

        public void FillWithLevels(List<LevelConfig> levelConfig)
        {
            loadedLocationIcons.Clear();
            var levelsManager = Manager.Get<LevelsManager>();
            foreach (var config in levelConfig)
            {
                var levelGO = Instantiate(levelPrefab);
                FillLevelObject(levelsManager, levelGO, config);
                levelGO.transform.SetParent(levelsGrid.transform, false);
            }

            // A normalized position of 1 scrolls the list to its top.
            scrollRect.verticalNormalizedPosition = 1;
        }

        void FillLevelObject(LevelsManager manager, GameObject levelGO, LevelConfig config)
        {
            var state = manager.GetStateFor(config);

            string stateToFind;
            // Maps the level state to the name of the child to show: AVAIBLE gives "2", BLOCKED
            // gives "3", and any other state gives "1".
            switch (state)
            {
                case LevelsManager.LevelState.AVAIBLE:
                    stateToFind = "2";
                    break;
                case LevelsManager.LevelState.BLOCKED:
                    stateToFind = "3";
                    break;
                default:
                    stateToFind = "1";
                    break;
            }

            for (int i = 0; i < levelGO.transform.childCount; i++)
            {
                var childIterator = levelGO.transform.GetChild(i);
                if (childIterator.name == stateToFind)
                {
                    childIterator.gameObject.SetActive(true);
                    var texts = childIterator.GetComponentInChildren<Text>();
                    if (texts != null)
                    {
                        texts.text = config.levelNo.ToString();
                    }
                    var button = childIterator.GetComponentInChildren<Button>();
                    if (button != null)
                    {
                        // The click lambda captures this local, so it passes the config this level
                        // object was built for.
                        var thatConfig = config;
                        button.onClick.AddListener(() => { onLevelClicked(thatConfig); });
                    }

                    var backgroundTransform = childIterator.FindChild("Background");
                    if (backgroundTransform != null)
                    {
                        var backgroundImage = backgroundTransform.GetComponent<Image>();
                        if (backgroundImage != null)
                        {
                            backgroundImage.sprite = LoadBackgroundSprite(config);
                        }
                    }
                }
                else
                {
                    childIterator.gameObject.SetActive(false);
                }
            }
        }

        Sprite LoadBackgroundSprite(LevelConfig config)
        {
            Sprite sprite;
            if (!loadedLocationIcons.TryGetValue(config.pathToIcon, out sprite))
            {
                sprite = Resources.Load<Sprite>(config.pathToIcon);
                loadedLocationIcons[config.pathToIcon] = sprite;
            }
            
            return sprite;
        }
        void Start()
        {
             // Hides the fourth child and sets a label reached through a fixed chain of first
             // children under the fifth child; both steps depend on the prefab's child order.
             transform.gameObject.transform.GetChild(3).gameObject.SetActive(false);
            //根据游戏内容重新赋值UI
             transform.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "选择关卡";//选择关卡
        }

        void Update()
        {
            // Escape, which Unity also reports for the Android back key, calls AdUtils.quitGame
            // here rather than the return callback.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("back buttone clicked: " + gameObject.name);
                AdUtils.quitGame();
            }
        }
    }
}
