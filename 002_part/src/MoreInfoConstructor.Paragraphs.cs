/*
 * Lays out three stacked paragraphs of GUI text for a scrolling info view. Each format method
 * word-wraps its text by adding one word at a time and measuring the rendered width, and it counts
 * the lines as it goes. FormatString3 then calls PositionParagraphs, which stacks the second and
 * third paragraphs under the first using the three line counts and sets the upper scroll bound.
 * The Start coroutine sets the starting layout, parents the other paragraphs to this object, and
 * starts MoreInfo after two yields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class MoreInfoConstructor : MonoBehaviour
{
    /// <summary>
    /// Wraps text into guiText. Each word is appended, the text is assigned, and the screen rect is
    /// measured again. If the width now exceeds lineLength, the word's characters are cut from the
    /// end and the word is re-added after a newline. For example, take "a bb ccc" where only the
    /// full text is too wide: result goes "a", "a bb", "a bb ccc", then "a bb \nccc", with
    /// numberOfLines at 2.
    /// </summary>
    public virtual void FormatString(string text)
    {
        numberOfLines = 1;
        words = text.Split(new char[1] { ' ' });
        result = " ";
        for (int i = 0; i < words.Length; i++)
        {
            // Only later words are trimmed; the first word is taken from words[0] as it stands.
            string word = words[i].Trim();
            if (i == 0)
            {
                result = words[0];
                // The text is assigned before GetScreenRect so the measured rect matches the
                // current text.
                guiText.text = result;
            }
            if (i > 0)
            {
                result = (string)RuntimeServices.op_Addition(result, (string)RuntimeServices.op_Addition(" ", word));
                guiText.text = result;
            }
            TextSize = guiText.GetScreenRect();
            if (!(TextSize.width <= (float)lineLength))
            {
                // Removing only the word's length leaves the separating space, so every break
                // reads " \n".
                result = result.Substring(0, result.Length - word.Length);
                result = (string)RuntimeServices.op_Addition(result, (string)RuntimeServices.op_Addition("\n", word));
                numberOfLines++;
                guiText.text = result;
            }
        }
    }

    /// <summary>
    /// Same wrapping as FormatString, applied to GUITextMoreInfo2 and counted in numberOfLines2; it
    /// shares the words, result and TextSize fields.
    /// </summary>
    public virtual void FormatString2(string text)
    {
        numberOfLines2 = 1;
        words = text.Split(new char[1] { ' ' });
        result = " ";
        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i].Trim();
            if (i == 0)
            {
                result = words[0];
                GUITextMoreInfo2.guiText.text = result;
            }
            if (i > 0)
            {
                result = (string)RuntimeServices.op_Addition(result, (string)RuntimeServices.op_Addition(" ", word));
                GUITextMoreInfo2.guiText.text = result;
            }
            TextSize = GUITextMoreInfo2.guiText.GetScreenRect();
            if (!(TextSize.width <= (float)lineLength))
            {
                result = result.Substring(0, result.Length - word.Length);
                result = (string)RuntimeServices.op_Addition(result, (string)RuntimeServices.op_Addition("\n", word));
                numberOfLines2++;
                GUITextMoreInfo2.guiText.text = result;
            }
        }
    }

    /// <summary>
    /// Same wrapping again for GUITextMoreInfo3 and numberOfLines3.
    /// </summary>
    public virtual void FormatString3(string text)
    {
        numberOfLines3 = 1;
        words = text.Split(new char[1] { ' ' });
        result = " ";
        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i].Trim();
            if (i == 0)
            {
                result = words[0];
                GUITextMoreInfo3.guiText.text = result;
            }
            if (i > 0)
            {
                result = (string)RuntimeServices.op_Addition(result, (string)RuntimeServices.op_Addition(" ", word));
                GUITextMoreInfo3.guiText.text = result;
            }
            TextSize = GUITextMoreInfo3.guiText.GetScreenRect();
            if (!(TextSize.width <= (float)lineLength))
            {
                result = result.Substring(0, result.Length - word.Length);
                result = (string)RuntimeServices.op_Addition(result, (string)RuntimeServices.op_Addition("\n", word));
                numberOfLines3++;
                GUITextMoreInfo3.guiText.text = result;
            }
        }
        // Positioning runs only from here, so numberOfLines and numberOfLines2 must already be
        // current when the third paragraph is formatted.
        PositionParagraphs();
    }

    /// <summary>
    /// Puts the first paragraph's top at scrollingLowerBounds + 0.04 and places each later
    /// paragraph one block lower, where a block is lines times fontLineHeight plus
    /// paragraphSpacing. With lower bound 0.5, line height 0.03, spacing 0.02 and line counts 3 and
    /// 2, the tops are 0.54, 0.43 and 0.35.
    /// </summary>
    public virtual void PositionParagraphs()
    {
        float firstY = scrollingLowerBounds + 0.04f;
        Vector3 firstPosition = transform.position;
        firstPosition.y = firstY;
        // This object is the parent of the other two paragraphs, so it is moved first; moving it
        // after they are placed would shift them again.
        transform.position = firstPosition;
        float secondY = scrollingLowerBounds + 0.04f - ((float)numberOfLines * fontLineHeight + paragraphSpacing);
        Vector3 secondPosition = GUITextMoreInfo2.transform.position;
        secondPosition.y = secondY;
        GUITextMoreInfo2.transform.position = secondPosition;
        float thirdY = scrollingLowerBounds + 0.04f - ((float)numberOfLines * fontLineHeight + paragraphSpacing) - ((float)numberOfLines2 * fontLineHeight + paragraphSpacing);
        Vector3 thirdPosition = GUITextMoreInfo3.transform.position;
        thirdPosition.y = thirdY;
        GUITextMoreInfo3.transform.position = thirdPosition;
        // The bound is the first top plus the full height of all three paragraphs, where the last
        // adds no spacing, less scrollingBoundsOffset.
        scrollingUpperBounds = scrollingLowerBounds + 0.04f + ((float)numberOfLines * fontLineHeight + paragraphSpacing) + ((float)numberOfLines2 * fontLineHeight + paragraphSpacing) + (float)numberOfLines3 * fontLineHeight - scrollingBoundsOffset;
    }

    public virtual void ChangeLineLengthTo(int newLength)
    {
        // The replace order matters: " \n" is replaced first so the space left before each break
        // does not turn into a double space. Only the first paragraph is reflowed, and
        // PositionParagraphs is not called.
        lineLength = newLength;
        // Reflows the first paragraph's current text, with its line breaks turned back into
        // spaces.
        FormatString(guiText.text.Replace(" \n", " ").Replace("\n", " "));
    }

    public virtual void Main()
    {
        // Caches the EncyclopaediaConstructor component found on Constructor.
        mainControlScript = (Constructor.GetComponent(typeof(EncyclopaediaConstructor)) as EncyclopaediaConstructor);
    }

    [Serializable]
    internal sealed class StartGenerator : GenericGenerator<object>
    {
        internal MoreInfoConstructor self;

        public StartGenerator(MoreInfoConstructor self_)
        {
            self = self_;
        }

        public override IEnumerator<object> GetEnumerator()
        {
            return new StartGenerator.StartEnumerator(self);
        }

        [Serializable]
        internal sealed class StartEnumerator : GenericGeneratorEnumerator<object>, IEnumerator
        {
            internal MoreInfoConstructor self;

            public StartEnumerator(MoreInfoConstructor self_)
            {
                self = self_;
            }

            /// <summary>
            /// YieldDefault(n) yields the default value and resumes at case n on the next MoveNext,
            /// so the code runs in order: setup, one bare yield, then MoreInfo starts.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    default:
                        {
                            // World positions are set before the parenting below, so the children
                            // keep these positions when they are attached.
                            Screen.orientation = ScreenOrientation.LandscapeLeft;
                            self.GUITextMoreInfoTitle.transform.localPosition = new Vector3(0.5f, 0.84f, 1.62f);
                            self.transform.position = new Vector3(0.135f, 1f, 2f);
                            self.GUITextMoreInfo2.transform.position = new Vector3(0.135f, 0f, 2f);
                            self.GUITextMoreInfo3.transform.position = new Vector3(0.135f, 0f, 2f);
                            // Both the scroll origin and textPos record the starting height of 1.
                            self.scrollOriginalPosition = self.transform.position.y;
                            // Parenting makes the second and third paragraphs move with this
                            // transform when it scrolls.
                            self.GUITextMoreInfo2.transform.parent = self.transform;
                            self.GUITextMoreInfo3.transform.parent = self.transform;
                            self.textPos = self.transform.position.y;
                            YieldDefault(2);
                            return true;
                        }
                    case 2:
                        YieldDefault(3);
                        return true;
                    case 3:
                        // The enumerator finishes after starting MoreInfo, because the break leads
                        // to return false.
                        self.StartCoroutine_Auto(self.MoreInfo());
                        YieldDefault(1);
                        break;
                    case 1:
                        break;
                }
                return false;
            }
        }
    }

    [Serializable]
    internal sealed partial class MoreInfoGenerator : GenericGenerator<object>
    {
        /// <summary>
        /// The component whose fields and GUI texts the MoreInfo coroutine works on.
        /// </summary>
        internal MoreInfoConstructor self;

        public MoreInfoGenerator(MoreInfoConstructor self_)
        {
            self = self_;
        }

        public override IEnumerator<object> GetEnumerator()
        {
            return new MoreInfoGenerator.MoreInfoEnumerator(self);
        }

        [Serializable]
        internal sealed partial class MoreInfoEnumerator : GenericGeneratorEnumerator<object>, IEnumerator
        {
            internal MoreInfoConstructor self;

            public MoreInfoEnumerator(MoreInfoConstructor self_)
            {
                self = self_;
            }
        }
    }
}
