/*
 * Answers a player's chosen phrase for one pony. InitTree registers stat effects for two phrases,
 * and GetKeys lists the six offered phrases. EnterPhrase runs any effect, then shows a localized
 * reply chosen by the pony's Fun or Satiety. Repeating the previous phrase gets an 'already
 * talked' reply with no effect. Replies appear through PonyPhrasesUISpawner above the pony.
 */
using SmartLocalization;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Ponies.DialogTrees
{
    public class Dialog_0 : DialogTree
    {
        public Pony pony;

        /// <summary>
        /// The phrase entered last, including repeats and unknown keys.
        /// </summary>
        string lastKey;

        private Dictionary<string, Action> actions = new Dictionary<string, Action>();

        public Dialog_0(Pony pony)
        {
            this.pony = pony;
        }

        public override void InitTree()
        {
            // Dictionary.Add throws on a second InitTree call because the keys already exist.
            // Without InitTree the phrases still get replies but change no stats.
            actions.Add("PonyDialog.Player.ILoveYou", () =>
            {
                pony.AddProperty(pony.ponyData.Fun, 2);
            });

            actions.Add("PonyDialog.Player.YouAreBad", () =>
            {
                pony.AddProperty(pony.ponyData.Fun, -3);
            });
        }

        public override string[] GetKeys()
        {
            return new string[]
            {
                "PonyDialog.Player.Hello",
                "PonyDialog.Player.HowAreYou",
                "PonyDialog.Player.DoYouWantToEat",
                "PonyDialog.Player.LetsPlay",
                "PonyDialog.Player.ILoveYou",
                "PonyDialog.Player.YouAreBad",
            };
        }

        public override void EnterPhrase(string key)
        {
            // Only an immediate repeat is caught, so Hello, HowAreYou, Hello answers all three.
            if (key == lastKey)
            {
                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.AlreadyTalk"));
            }
            else
            {
                Action act;
                if(actions.TryGetValue(key, out act))
                {
                    // The effect runs before the reply, so the ILoveYou and YouAreBad replies read
                    // Fun after the change.
                    act.Invoke();
                }

                // Keys not listed here get no reply but still become lastKey.
                switch (key)
                {
                    case "PonyDialog.Player.Hello":
                        ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.Hello_Ans"));
                        break;
                    case "PonyDialog.Player.HowAreYou":
                        {
                            // Fun of 8 or more gives the high reply, 5 to below 8 the normal
                            // reply, and below 5 the low reply; Fun 6 picks normal.
                            if (pony.ponyData.Fun >= 8)
                            {
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.HowAreYou_High_Ans"));
                            }
                            else if (pony.ponyData.Fun >= 5)
                            {
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.HowAreYou_Normal_Ans"));
                            }
                            else
                            {
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.HowAreYou_Low_Ans"));
                            }
                        }
                        break;

                    case "PonyDialog.Player.DoYouWantToEat":
                        {
                            if (pony.ponyData.Satiety >= 8)
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.DoYouWantToEat_High_Ans"));
                            else
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.DoYouWantToEat_Normal_Ans"));
                        }
                        break;

                    case "PonyDialog.Player.LetsPlay":
                        {
                            if (pony.ponyData.Fun >= 8)
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.LetsPlay_High_Ans"));
                            else
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.LetsPlay_Normal_Ans"));
                        }
                        break;

                    case "PonyDialog.Player.ILoveYou":
                        {
                            if (pony.ponyData.Fun >= 8)
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.ILoveYou_High_Ans"));
                            else
                                ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.ILoveYou_Normal_Ans"));
                        }
                        break;

                    case "PonyDialog.Player.YouAreBad":
                        ShowRandomWord(LanguageManager.Instance.GetTextValue("PonyDialog.Pony.YouAreBad_Ans"));
                        break;
                }
            }
            lastKey = key;
        }

        private void ShowRandomWord(string str)
        {
            // Localized text holds alternatives separated by '_', and text without one yields
            // itself. The int Range excludes its max, so every index is valid.
            string[] words = str.Split('_');
            string word = words[UnityEngine.Random.Range(0, words.Length)];
            // Shown 3 units above the pony.
            PonyPhrasesUISpawner.instance.ShowPhrase(pony, word, Vector3.up * 3);
        }
    }
}
