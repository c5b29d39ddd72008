/*
 * Fits text into a TextMesh. The string is split on spaces and newlines and greedily packed into
 * lines no wider than size.x pixels, measured with a shared GUIStyle for the mesh's font. The
 * lines are joined with newlines, and then the object's local position is snapped by
 * GetCorrectedPosition. The instance methods need Awake to have cached the TextMesh first. The
 * static helpers take the font explicitly and work without a component.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Mobile Wings/Rendering/TextWrapper")]
public class TextWrapper : MonoBehaviour
{
    /// <summary>
    /// Wrap box: x is the line width limit in GUI pixels, truncated to int when wrapping, and both
    /// axes size the editor gizmo; y takes no part in wrapping.
    /// </summary>
    public Vector2 size;
    private TextMesh textMesh = null;

    // optimization tweak
    static GUIStyle s_guiStyle = new GUIStyle();
    static GUIContent s_content = new GUIContent();

    /// <summary>
    /// Wraps first and snaps after, because the snap depends on the measured size of the new text;
    /// throws if Awake found no TextMesh.
    /// </summary>
    public void SetAndWrapText(string text)
    {
        textMesh.text = GetWrappedText(textMesh.font, (int)size.x, text);
        CorrectPosition(textMesh);
    }

    public void SetUnwrappedText(string text)
    {
        textMesh.text = text;
    }

    public string GetWrappedText(string text)
    {
        return GetWrappedText(textMesh.font, (int)size.x, text);
    }

    private void Awake()
    {
        textMesh = GetComponent<TextMesh>();
        if (textMesh == null)
        {
            Debug.LogError("Object " + gameObject.name + " has not assigned TextMesh");
        }
    }

    /// <summary>
    /// Looks the TextMesh up on every call rather than using the cached field, since gizmos are
    /// drawn in the editor where Awake has not run. The box is moved half its size away from the
    /// anchor so the anchor lies on its edge or corner; for UpperLeft the offset (+w/2, -h/2) makes
    /// it reach right and down from the pivot.
    /// </summary>
    void OnDrawGizmos()
    {
        TextMesh txt = GetComponent<TextMesh>();
        if (txt != null)
        {
            Gizmos.matrix = gameObject.transform.localToWorldMatrix;
            float charSize = txt.characterSize;
            Vector3 gizmoSize = new Vector3(size.x, size.y, 0f);
            gizmoSize.x *= transform.localScale.x;
            gizmoSize.y *= transform.localScale.y;

            Vector3 offset = Vector3.zero;
            switch (txt.anchor)
            {
                case TextAnchor.UpperLeft:
                    offset = new Vector3(size.x * 0.5f, -size.y * 0.5f, 0f);
                    break;
                case TextAnchor.UpperCenter:
                    offset = new Vector3(0f, -size.y * 0.5f, 0f);
                    break;
                case TextAnchor.UpperRight:
                    offset = new Vector3(-size.x * 0.5f, -size.y * 0.5f, 0f);
                    break;
                case TextAnchor.MiddleLeft:
                    offset = new Vector3(size.x * 0.5f, 0f, 0f);
                    break;
                case TextAnchor.MiddleCenter:
                    offset = new Vector3(0f, 0f, 0f);
                    break;
                case TextAnchor.MiddleRight:
                    offset = new Vector3(-size.x * 0.5f, 0f, 0f);
                    break;
                case TextAnchor.LowerLeft:
                    offset = new Vector3(size.x * 0.5f, size.y * 0.5f, 0f);
                    break;
                case TextAnchor.LowerCenter:
                    offset = new Vector3(0f, size.y * 0.5f, 0f);
                    break;
                case TextAnchor.LowerRight:
                    offset = new Vector3(-size.x * 0.5f, size.y * 0.5f, 0f);
                    break;
            }
            Gizmos.DrawWireCube(offset * 0.01f, gizmoSize * charSize * 0.1f);
        }
    }

    public static Vector2 GetWordWrappedSize(Font font, int maxWidth, string text)
    {
        return GetTextSize(font, GetWrappedText(font, maxWidth, text));
    }

    public Vector2 GetCurrentWrappedTextSize()
    {
        return GetTextSize(textMesh.font, textMesh.text);
    }

    /// <summary>
    /// Measures one style of text in pixels of the given font by reusing the two static objects, so
    /// every call overwrites their font and text and calls must not overlap.
    /// </summary>
    public static Vector2 GetTextSize(Font font, string text)
    {
        // optimization tweaked version
        s_guiStyle.font = font;
        s_content.text = text;
        Vector2 size = s_guiStyle.CalcSize(s_content);

        return size;
    }

    /// <summary>
    /// GetWords always returns at least one entry, so the -1 start value is replaced by the first
    /// word's width before any comparison.
    /// </summary>
    public static float GetMaxWordLength(Font font, string text)
    {
        List<string> words = GetWords(text);
        float maxLength = -1f;
        foreach (var word in words)
        {
            // get text width in pixels
            float wordLen = GetTextSize(font, word).x;
            if (maxLength < 0f) // INIT CASE
            {
                maxLength = wordLen;
            }
            else if (wordLen > maxLength) // SET MORE MEXLENGTH WORD
            {
                maxLength = wordLen;
            }
        }
        return maxLength;
    }

    /// <summary>
    /// Consecutive separators give empty words, e.g. "a  b" yields "a", "", "b", which later wrap
    /// as extra spaces; a newline counts as an ordinary separator.
    /// </summary>
    public static List<string> GetWords(string text)
    {
        List<string> words = new List<string>();
        int i = 0;
        string currentWord = string.Empty;
        for (; i < text.Length; i++)
        {
            if (text[i] == ' ' || text[i] == '\n') // IF SPACE FOUND  
            {
                // ADD CURRENT WORD TO COLLECTION
                words.Add(currentWord);
                // BEGIN TO READ NEW WORD
                currentWord = string.Empty;
            }
            else
            {
                // BUILD NEW WORD CHAR-BY-CHAR
                currentWord += text[i];
            }
        }
        // ADD LAST WORD
        words.Add(currentWord);
        return words;

    }

    /// <summary>
    /// Returns the index of the first word that no longer fits on a line begun at startIndex, or
    /// words.Count if all fit. The first word is always taken even if it alone is too wide, so the
    /// result is at least startIndex + 1. Example: with "aa", "bb", "cc" and a width that fits "aa
    /// bb" but not "aa bb cc", it returns 2.
    /// </summary>
    public static int GetMaxWords(List<string> words, Font font, int maxWidth, int startIndex)
    {
        // SET FIRST WORD
        string currentLine = words[startIndex];
        // SET ITERATOR TO NEXT WORD
        startIndex++;
        // ITERATE THROUG REAMINS WORDS
        for (; startIndex < words.Count; startIndex++)
        {
            // WORDS CONCATENATION WITH SPACE BETWEEN
            currentLine += (' ' + words[startIndex]);
            // CHECK IF THERE ARE NO PIXELS-WIDTH PROBLEM
            // PASSED RETURN ACTUAL WORDS COUNT
            if (GetTextSize(font, currentLine).x > maxWidth)
            {
                return startIndex;
            }
        }

        return startIndex;
    }

    /// <summary>
    /// Splits words the same way as GetWords, so input newlines are dropped and the only breaks in
    /// the result are the ones inserted here.
    /// </summary>
    public static string GetWrappedText(Font font, int maxWidth, string text)
    {
        List<string> lines = new List<string>();

        // READ WORDS
        int i = 0;
        List<string> words = new List<string>();
        string currentWord = string.Empty;
        for (; i < text.Length; i++)
        {
            if (text[i] == ' ' || text[i] == '\n') // IF SPACE FOUND  
            {
                // ADD CURRENT WORD TO COLLECTION
                words.Add(currentWord);
                // BEGIN TO READ NEW WORD
                currentWord = string.Empty;
            }
            else
            {
                // BUILD NEW WORD CHAR-BY-CHAR
                currentWord += text[i];
            }
        }
        // ADD LAST WORD
        words.Add(currentWord);
        // DEVIDE TEXT INTO LINES
        while (words.Count > 0)
        {
            // Called with start 0 on the shrinking list, so the returned index is also this line's
            // word count; being at least 1, it guarantees the loop ends.
            int wordsCount = GetMaxWords(words, font, maxWidth, 0);
            string currentLine = string.Empty;
            for (int j = 0; j < wordsCount; j++)
            {
                currentLine += words[j];
                if (j != wordsCount - 1)
                    currentLine += ' ';
            }

            lines.Add(currentLine);
            words.RemoveRange(0, wordsCount);
        }

        // CONVERT ALL LINES TO ONE STRING WITH NEW LINE CHAR BETWEEN
        string returnText = null;
        // True only for the first line, which starts the string instead of following a newline;
        // since there is always at least one line, the result is never null.
        bool addEnter = true;
        foreach (var line in lines)
        {
            if (addEnter)
                returnText = string.Empty;
            else
                returnText += "\n";
            returnText += line;
            addEnter = false;
        }

        return returnText;
    }

    public void InsertST()
    {
    }

    public static void CorrectPosition(TextMesh textMesh)
    {
        // CORRECT POSITION BY SIZE OF TEXT TO ACHIEVE PERFECT PIXEL-ATLAS
        Vector3 pos = textMesh.transform.localPosition;
        textMesh.transform.localPosition = GetCorrectedPosition(textMesh.font, textMesh.text, pos);
    }

    /// <summary>
    /// Truncates x and y to hundredths, then adds 0.005 on an axis whose measured pixel size is an
    /// odd whole number. Example: x = 1.237 with text width 51 gives 123, 1230, then 1235, so x
    /// becomes 1.235; with width 50 it becomes 1.23. z is left as given.
    /// </summary>
    public static Vector3 GetCorrectedPosition(Font font, string text, Vector3 localPosition)
    {
        Vector2 size = GetTextSize(font, text);

        int posY = (int)(localPosition.y * 100f);
        posY *= 10;
        int posX = (int)(localPosition.x * 100);
        posX *= 10;
        // IF Y SIZE IS ODD ADD ONE MODIFICATOR
        if (size.y % 2 == 1)
        {
            posY += 5;
        }
        // IF X-TH SIZE IS ODD ADD ONE MODIFICATOR
        if (size.x % 2 == 1)
        {
            posX += 5;
        }
        localPosition.y = posY * 0.001f;
        localPosition.x = posX * 0.001f;

        return localPosition;
    }
}
