/*
 * Data classes that JsonUtility fills from dialog JSON, plus a cache that serves them. A Dialog
 * holds replicas, and each replica may hold choices, rewards and links to other replicas by
 * numeric id. DialogConf is a scene singleton. It parses each dialog once, from Resources or from
 * a given TextAsset, and caches it by name, so later lookups return the same parsed object. Choice
 * also builds a shortened, translated caption from its text for display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Completed
{
    [Serializable]
    public class Choice {
        public string text;
        [NonSerialized]
        public string short_text_;
        public float link;
        public float[] random_link;
        public Reward[] reward;
        public Condition[] condition;
        public string comparator;
        public string hero_sprite;
        public bool force_prev;
        public bool full_text;
        public string toString() {
            return (reward!=null)? reward.Length.ToString():null;
        }

        /// <summary>
        /// Returns the first sentence of the translated text. The pattern takes the shortest prefix
        /// ending in . ? ! or … that is followed by whitespace and then either the end of the
        /// string or optional punctuation and an uppercase letter. If that prefix differs from the
        /// untranslated text, a ~ is appended to mark the cut, so "Go now. Then wait." gives "Go
        /// now.~".
        /// </summary>
        public string short_text2() {

            if (full_text) return text;
            string txt;
            string pattern = @"^.*?[.?!…](?=\s+(?:$|\p{P}*\p{Lu}))";
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(Localization.tr(text), pattern);
            if (match.Success)
            {
                txt = match + "";
                if (txt != text) txt += "~";
            }
            else
            {
                // With no match the untranslated text is returned, not its translation.
                txt = text; 
            }
            return txt;
        }

        public string short_text {
            set
            { 
                short_text_ = value;
            }
            // Translated text under 105 characters is returned whole. Longer text is split into
            // pieces, each ending at . ! ? … ) or a comma, and the pieces are appended in order
            // while the total stays under the limit. A piece that would overflow is skipped, but
            // later shorter ones can still be added: pieces of 60, 50 and 30 characters give 60,
            // then skip 50 (110), then add 30 (90). Text after the last such mark is never
            // included.
            get
            {
                if (full_text) return text;

                var limit = 105;
                var translated = Localization.tr(text);
                string pattern = @"[^\.\!\?\…\)\,]*[\.\!\?\…\)\,]";
                if (translated.Length < limit) return translated;

                string txt = "";

                foreach(System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(translated, pattern)) {
                    if (match.Success && txt.Length + match.Length < limit )
                    {
                        txt += match;
                    }
                }
                // When no piece fits, or the text has none of those marks, the first-sentence form
                // from short_text2 is used instead.
                if (txt.Length == 0) txt = short_text2();
                return txt;
            }
        }
    }

    [Serializable]
    public class ReplicaStarters
    {
        public float id;
        public Condition[] condition;
    }

    [Serializable]
    public class Character
    {
        public string sprite;
        public string name;
        public float[] scale;
        public float[] position;
        public int font_size = 72;
    }

    [Serializable]
    public class SpriteConditions
    {
        public string sprite;
        public Condition[] condition;
    }

    [Serializable]
    public class Replica
    {
        public float id;
        public string text;
        public string name;
        public string description;
        public int char_id;
        public string sprite; //Спрайт из папки Char_sprite
        public string hero_sprite;
        public float link;
        public float[] random_link;
        public float[] scale;
        public Reward[] reward;
        public Choice[] choices;
        /// <summary>
        /// Id of another replica whose choices getReplica copies into this one; zero or below means
        /// none.
        /// </summary>
        public float choices_copy;
        public float wait_time = 5f;
    }

    [Serializable]
    public class Dialog
    {

        public Replica[] dialog;
        public SpriteConditions[] sprite_conditions;

        public string char_img = "char1";
        public ReplicaStarters[] replicaStarters;
        public Character character;
        public string background_image;
        public float background_rotation;
        public float[] background_scale;

        public static Dialog CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<Dialog>(jsonString);
        }

        /// <summary>
        /// Searches linearly by exact float id and returns the first match, or null when none
        /// matches. For a match with a positive choices_copy, the choices of the referenced replica
        /// (resolved the same way, so chains are followed) are assigned to it. That assignment
        /// shares the array rather than copying it, and it changes the cached Dialog for every
        /// later caller.
        /// </summary>
        public Replica getReplica(float id)
        {
            foreach (Replica elm in dialog)
            {
                if (elm.id == id) {
                    if (elm.choices_copy > 0) {
                        elm.choices = getReplica(elm.choices_copy).choices;
                    }
                    return elm;
                }
            }
            return null;
        }


    }


    [Serializable]
    public class DialogConf : MonoBehaviour
    {
        private static DialogConf _instance;
        /// <summary>
        /// Finds an existing DialogConf in the loaded scenes, or else creates a GameObject carrying
        /// one. The created object is not marked DontDestroyOnLoad here, so the cache lives only as
        /// long as that object.
        /// </summary>
        public static DialogConf Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<DialogConf>();
                    if (_instance == null)
                    {
                        var gameObject = new GameObject("DialogConf");
                        _instance = gameObject.AddComponent<DialogConf>();
                    }
                }
                return _instance;
                
                
            }
        }
        /// <summary>
        /// Loads Resources/jsons/dialogs/&lt;name&gt; on the first request only. The same parsed
        /// Dialog is then returned to every caller, so changes made through getReplica persist.
        /// </summary>
        public Dialog getDialogByName(string name)
        {
            Dialog tempDialog;
            if (dialogs.TryGetValue(name, out tempDialog))
            {
                return tempDialog;
            }
            var asset = Resources.Load<TextAsset>("jsons/dialogs/" + name);
            tempDialog = Dialog.CreateFromJSON(asset.text);
            dialogs.Add(name, tempDialog);
            return tempDialog;
        }
        /// <summary>
        /// Uses the asset's name as the key, sharing entries with the string overload. An asset
        /// whose name is already cached returns the cached Dialog without reading this asset's
        /// text.
        /// </summary>
        public Dialog getDialogByName(TextAsset targetFile)
        {
            Dialog tempDialog;
            if (dialogs.TryGetValue(targetFile.name, out tempDialog))
            {
                return tempDialog;
            }
            tempDialog = Dialog.CreateFromJSON(targetFile.text);
            dialogs.Add(targetFile.name, tempDialog);
            return tempDialog;
        }
        public Dictionary<string, Dialog> dialogs = new Dictionary<string, Dialog>();


    }
}
