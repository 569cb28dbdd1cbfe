/*
 * Parses JSON text into a tree of nodes and prints a tree back to JSON text. The type field
 * selects which of str, n or b holds a scalar value. Objects and arrays keep their children in
 * list, and objects also keep their keys in mKeys at the same indices. Parse and its helpers
 * advance one shared index through the text and throw FormatException with the position where the
 * text stops matching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace FBKit
{
  public class JSONObject
  {
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    // Strings hold their text with the JSON escapes decoded.
    public string str;
    public double n;
    public bool b;
    public ArrayList list = new ArrayList();

    /// <summary>
    /// Parallel to list for objects, so key i names child i; duplicate keys are kept, and GetField
    /// returns the first match.
    /// </summary>
    List<string> mKeys = new List<string>();

    public JSONObject()
    {
    }

    public JSONObject(Type pType)
    {
      type = pType;
    }

    public JSONObject(string pJSONString)
    {
      int tIndex = 0;
      // Only one value is parsed from index 0; any text after it is left unread.
      Parse(pJSONString, ref tIndex);
    }

    public void AddField(string pName, JSONObject pValue)
    {
      // A NULL node turns into an object on its first field, just as Add turns it into an array.
      if (type == Type.NULL)
        type = Type.OBJECT;
      mKeys.Add(pName);
      list.Add(pValue);
    }

    public void AddField(string pName, string pValue)
    {
      JSONObject tValue = new JSONObject(Type.STRING);
      tValue.str = pValue;
      AddField(pName, tValue);
    }

    public void AddField(string pName, int pValue)
    {
      JSONObject tValue = new JSONObject(Type.NUMBER);
      tValue.n = pValue;
      AddField(pName, tValue);
    }

    public void AddField(string pName, bool pValue)
    {
      JSONObject tValue = new JSONObject(Type.BOOL);
      tValue.b = pValue;
      AddField(pName, tValue);
    }

    public void Add(JSONObject pValue)
    {
      if (type == Type.NULL)
        type = Type.ARRAY;
      list.Add(pValue);
    }

    public JSONObject GetField(string pName)
    {
      int tIndex = mKeys.IndexOf(pName);
      // Returns null for a name that is not present.
      return tIndex < 0 ? null : (JSONObject)list[tIndex];
    }

    public bool HasField(string pName)
    {
      return mKeys.Contains(pName);
    }

    public string print()
    {
      StringBuilder tBuilder = new StringBuilder();
      Print(tBuilder);
      return tBuilder.ToString();
    }

    void Print(StringBuilder pBuilder)
    {
      switch (type)
      {
        case Type.STRING:
          PrintString(pBuilder, str);
          break;
        case Type.NUMBER:
          // The round-trip "R" format with the invariant culture prints 0.5 as 0.5 and gives back
          // the same double when the text is parsed.
          pBuilder.Append(n.ToString("R", CultureInfo.InvariantCulture));
          break;
        case Type.BOOL:
          pBuilder.Append(b ? "true" : "false");
          break;
        case Type.OBJECT:
        case Type.ARRAY:
          pBuilder.Append(type == Type.OBJECT ? '{' : '[');
          for (int i = 0; i < list.Count; i++)
          {
            if (i > 0)
              pBuilder.Append(',');
            if (type == Type.OBJECT)
            {
              PrintString(pBuilder, mKeys[i]);
              pBuilder.Append(':');
            }
            ((JSONObject)list[i]).Print(pBuilder);
          }
          pBuilder.Append(type == Type.OBJECT ? '}' : ']');
          break;
        default:
          pBuilder.Append("null");
          break;
      }
    }

    // Quotes, backslashes and control characters are escaped, so the text parses back to the same string.
    static void PrintString(StringBuilder pBuilder, string pText)
    {
      pBuilder.Append('"');
      foreach (char tChar in pText)
      {
        if (tChar == '"' || tChar == '\\')
          pBuilder.Append('\\').Append(tChar);
        else if (tChar < ' ')
          pBuilder.Append("\\u").Append(((int)tChar).ToString("x4"));
        else
          pBuilder.Append(tChar);
      }
      pBuilder.Append('"');
    }

    static void SkipSpace(string pText, ref int pIndex)
    {
      while (pIndex < pText.Length && char.IsWhiteSpace(pText[pIndex]))
        pIndex++;
    }

    static void Expect(string pText, ref int pIndex, char pChar)
    {
      SkipSpace(pText, ref pIndex);
      if (pIndex >= pText.Length || pText[pIndex] != pChar)
        throw new FormatException("Expected '" + pChar + "' at " + pIndex);
      pIndex++;
    }

    static string ParseString(string pText, ref int pIndex)
    {
      Expect(pText, ref pIndex, '"');
      // tStart is the index just after the opening quote, and it is reported if the closing quote
      // never comes.
      int tStart = pIndex;
      StringBuilder tBuilder = new StringBuilder();
      while (pIndex < pText.Length && pText[pIndex] != '"')
      {
        char tChar = pText[pIndex++];
        if (tChar == '\\' && pIndex < pText.Length)
        {
          tChar = pText[pIndex++];
          if (tChar == 'u' && pIndex + 4 <= pText.Length)
          {
            tChar = (char)int.Parse(pText.Substring(pIndex, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            pIndex += 4;
          }
          else if ("bfnrt".IndexOf(tChar) >= 0)
            tChar = "\b\f\n\r\t"["bfnrt".IndexOf(tChar)];
        }
        tBuilder.Append(tChar);
      }
      if (pIndex >= pText.Length)
        throw new FormatException("Unterminated string at " + tStart);
      pIndex++;
      return tBuilder.ToString();
    }

    void Parse(string pText, ref int pIndex)
    {
      SkipSpace(pText, ref pIndex);
      if (pIndex >= pText.Length)
        throw new FormatException("Missing JSON value at " + pIndex);
      char tChar = pText[pIndex];
      if (tChar == '{' || tChar == '[')
      {
        type = tChar == '{' ? Type.OBJECT : Type.ARRAY;
        char tClose = tChar == '{' ? '}' : ']';
        pIndex++;
        SkipSpace(pText, ref pIndex);
        // An empty {} or [] returns here with no children.
        if (pIndex < pText.Length && pText[pIndex] == tClose)
        {
          pIndex++;
          return;
        }
        while (true)
        {
          if (type == Type.OBJECT)
          {
            mKeys.Add(ParseString(pText, ref pIndex));
            Expect(pText, ref pIndex, ':');
          }
          JSONObject tValue = new JSONObject();
          tValue.Parse(pText, ref pIndex);
          list.Add(tValue);
          SkipSpace(pText, ref pIndex);
          // After a comma the loop reads the next key or value; anything else must be the closing
          // bracket, so "[1 2]" throws at the 2.
          if (pIndex < pText.Length && pText[pIndex] == ',')
          {
            pIndex++;
            continue;
          }
          Expect(pText, ref pIndex, tClose);
          return;
        }
      }
      if (tChar == '"')
      {
        type = Type.STRING;
        str = ParseString(pText, ref pIndex);
        return;
      }
      foreach (string tWord in new string[] { "true", "false", "null" })
      {
        // Words are matched as a prefix at the current index; null and false both leave b false.
        if (string.CompareOrdinal(pText, pIndex, tWord, 0, tWord.Length) == 0)
        {
          pIndex += tWord.Length;
          type = tWord == "null" ? Type.NULL : Type.BOOL;
          b = tWord == "true";
          return;
        }
      }
      int tStartIndex = pIndex;
      // Only characters that can occur in a number are taken, so "1.5e3" reads as 1500. In "[1,]"
      // the ] gives an empty number, which fails TryParse and throws.
      while (pIndex < pText.Length && "+-0123456789.eE".IndexOf(pText[pIndex]) >= 0)
        pIndex++;
      type = Type.NUMBER;
      if (!double.TryParse(pText.Substring(tStartIndex, pIndex - tStartIndex), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
        throw new FormatException("Bad JSON value at " + tStartIndex);
    }
  }
}
