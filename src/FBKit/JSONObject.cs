using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace FBKit
{
  public class JSONObject
  {
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    // Strings keep their JSON escapes as written.
    public string str;
    public double n;
    public bool b;
    public ArrayList list = new ArrayList();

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
      Parse(pJSONString, ref tIndex);
      SkipSpace(pJSONString, ref tIndex);
      if (tIndex != pJSONString.Length)
        throw new FormatException("Unexpected text after JSON at " + tIndex);
    }

    public void AddField(string pName, JSONObject pValue)
    {
      if (type == Type.NULL)
        type = Type.OBJECT;
      mKeys.Add(pName);
      list.Add(pValue);
    }

    public void AddField(string pName, string pValue)
    {
      JSONObject tValue = new JSONObject(Type.STRING);
      // Quotes not yet escaped are escaped, so the printed text stays valid JSON.
      tValue.str = Regex.Replace(pValue, "(?<!\\\\)\"", "\\\"");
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
          pBuilder.Append('"').Append(str).Append('"');
          break;
        case Type.NUMBER:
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
              pBuilder.Append('"').Append(mKeys[i]).Append("\":");
            ((JSONObject)list[i]).Print(pBuilder);
          }
          pBuilder.Append(type == Type.OBJECT ? '}' : ']');
          break;
        default:
          pBuilder.Append("null");
          break;
      }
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
      int tStart = pIndex;
      while (pIndex < pText.Length && pText[pIndex] != '"')
        pIndex += pText[pIndex] == '\\' ? 2 : 1;
      if (pIndex >= pText.Length)
        throw new FormatException("Unterminated string at " + tStart);
      return pText.Substring(tStart, pIndex++ - tStart);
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
        if (string.CompareOrdinal(pText, pIndex, tWord, 0, tWord.Length) == 0)
        {
          pIndex += tWord.Length;
          type = tWord == "null" ? Type.NULL : Type.BOOL;
          b = tWord == "true";
          return;
        }
      }
      int tStartIndex = pIndex;
      while (pIndex < pText.Length && "+-0123456789.eE".IndexOf(pText[pIndex]) >= 0)
        pIndex++;
      type = Type.NUMBER;
      if (!double.TryParse(pText.Substring(tStartIndex, pIndex - tStartIndex), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
        throw new FormatException("Bad JSON value at " + tStartIndex);
    }
  }
}
