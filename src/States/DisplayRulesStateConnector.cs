/*
 * Fills the rules panel of the pre-level screen. Awake checks its references, binds the sound,
 * start and achievements buttons to callbacks set by the owning state, and hides the wind rule.
 * FillWithRules merges the win and lose rules, sorts them by display priority, and instantiates a
 * prefab for each of the first four that has a tutorial description, swapping known English texts
 * for Chinese ones. It then toggles the object and may show the wind entry. Start hides and
 * relabels children found by fixed index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Gameplay;
using Gameplay.Rules;
using Common.Managers.States.UI;

namespace States
{
    public class DisplayRulesStateConnector : UIConnector
    {
        public delegate void OnSoundOnOffButtonClicked();

        public delegate void OnStartButtonClicked();

        public delegate void OnAchievementsButtonClicked();

        public Text levelText;
        public RectTransform rulesContainer;

        public GameObject rulePrefab;

        public GameObject windRuleGameObject;


        public Button soundOnOffButton;
        public Button startButton;
        public Button achievementsButton;

        public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
        public OnStartButtonClicked onStartButtonClicked;
        public OnAchievementsButtonClicked onAchievementsButtonClicked;

        void Awake()
        {
            AssertNotNull(levelText, rulesContainer, rulePrefab, windRuleGameObject, soundOnOffButton, startButton);
            soundOnOffButton.onClick.AddListener(() =>
            {
                if (onSoundOnOffButtonClicked != null)
                {
                    onSoundOnOffButtonClicked();
                }
            });
            startButton.onClick.AddListener(() =>
            {
                if (onStartButtonClicked != null)
                {
                    // A session is started through AdUtils only when a start callback is assigned,
                    // just before that callback runs.
                    AdUtils.startSession();
                    onStartButtonClicked();
                }
            });
            achievementsButton.onClick.AddListener(() =>
            {
                if (onAchievementsButtonClicked != null)
                {
                    onAchievementsButtonClicked();
                }
            });
            
            // The wind entry starts hidden and is shown only by FillWithRules.
            windRuleGameObject.SetActive(false);
        }

        public void SetLevel(int levelNo)
        {
            levelText.text = levelNo.ToString();
            Debug.Log("Text level : "+ levelText.text);
        }

        public void FillWithRules(List<Rule> winRules, List<Rule> loseRules, bool wind)
        {
            List<Rule> rules = new List<Rule>(winRules);
            rules.AddRange(loseRules);
            // Sorts ascending by displayPriority, so a rule with priority 1 is shown before one
            // with priority 3.
            rules.Sort((Rule r1, Rule r2) => { return r1.displayPriority - r2.displayPriority; });
            // At most four rules are considered. With six rules, only the four lowest-priority
            // ones are checked, and any without a description is skipped, so fewer than four
            // objects may appear.
            for (int i = 0; i < Mathf.Min(rules.Count, 4); i++)
            {
                var rule = rules[i];
                if (!string.IsNullOrEmpty(rule.GetTutorialDescription()))
                {
                    var obj = Instantiate(rulePrefab);
                    obj.transform.SetParent(rulesContainer, false);
                    var sprite = GetSpriteFor(rule);
                    obj.GetComponentInChildren<Image>().sprite = sprite;
                    obj.GetComponentInChildren<Text>().text = rule.GetTutorialDescription();
                    Debug.Log("Text rules : "+ obj.GetComponentInChildren<Text>().text);
                    // These are exact-match replacements: only these English strings get Chinese
                    // text, and any other description keeps its original text.
                    if (obj.GetComponentInChildren<Text>().text == "Don't get killed!")
                    {
                        obj.GetComponentInChildren<Text>().text = "不要被击杀!";
                    }

                    if (obj.GetComponentInChildren<Text>().text == "Don't hit the albino!")
                    {
                        obj.GetComponentInChildren<Text>().text = "不要误伤小可爱!";
                    }
                    
                    // Tries each count from 1 to 500 against five numbered templates. For example,
                    // "Hunt <b>12</b> animals" matches when j is 12 and is replaced by the Chinese
                    // form with 12 in it. Numbers outside 1 to 500 stay in English.
                    for (int j = 1; j <= 500; j++)
                    {
                        if (obj.GetComponentInChildren<Text>().text == "Hunt <b>" + j + "</b> animals")
                        {
                            obj.GetComponentInChildren<Text>().text = "狩猎" + "<b>" + j + "</b>" + "只动物";
                        }
                        if (obj.GetComponentInChildren<Text>().text == "You have <b>" + j + "</b> shots")
                        {
                            obj.GetComponentInChildren<Text>().text = "你有" + "<b>" + j + "</b>" + "发子弹";
                        }
                        if (obj.GetComponentInChildren<Text>().text == "You have <b>" + j + "</b> seconds")
                        {
                            obj.GetComponentInChildren<Text>().text = "你有" + j + "秒的时间";
                        }
                        if (obj.GetComponentInChildren<Text>().text == "Get <b>" + j + "</b> points. Aim for the head!")
                        {
                            obj.GetComponentInChildren<Text>().text = "获得" + j + "分，瞄准好头部！";
                        }
                        if (obj.GetComponentInChildren<Text>().text == "Survive for <b>" + j + "</b> seconds")
                        {
                            obj.GetComponentInChildren<Text>().text = "生存" + j + "秒";
                        }
                    }
                    

                    // Index 0 gives the name "Rule" and index 2 gives "Rule (2)"; the index also
                    // counts rules that were skipped.
                    obj.name = "Rule";
                    if (i > 0)
                    {
                        obj.name += " (" + i + ")";
                    }
                }
            }
            // Deactivating and then reactivating an active object runs OnDisable and OnEnable
            // again on it and its active children.
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
                gameObject.SetActive(true);
            }
            // The wind entry is added only when the merged list has fewer than three rules,
            // counting those without a description. Setting the parent again places it as the
            // container's last child, and its scale is reset to one.
            if (wind && rules.Count < 3)
            {
                windRuleGameObject.SetActive(true);
                windRuleGameObject.transform.SetParent(null);
                windRuleGameObject.transform.SetParent(rulesContainer);
                windRuleGameObject.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Loads the icon from Resources on every call, with no caching; a missing path yields
        /// null.
        /// </summary>
        Sprite GetSpriteFor(Rule rule)
        {
            return Resources.Load<Sprite>(rule.GetPathToIcon());
        }
        
        void Start()
        {
            // Hides the sixth child and relabels two texts found by fixed child-index chains under
            // the fifth child; this depends on the prefab's hierarchy order.
            transform.gameObject.transform.GetChild(5).gameObject.SetActive(false);
            //根据游戏内容重新赋值UI
            transform.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "过关条件";//过关条件
            transform.gameObject.transform.GetChild(4).GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "开始游戏";//开始游戏
        }
    }
}
