/*
 * Turns plain .NET values into JSONObject trees and back into text. encode builds a tree with
 * jsonObjectify and prints it, while decode hands the string straight to the JSONObject parser.
 * Strings, ArrayLists, string-keyed object dictionaries, booleans and other primitives are mapped,
 * and containers are converted recursively.
 */
using System;
using System.Collections.Generic;

namespace FBKit
{
  public class JSONObjectExt
  {
    public JSONObjectExt()
    {
    }

    public static string encode(System.Object o)
    {
      JSONObject root = jsonObjectify(o);
      return root.print();
    }

    public static JSONObject decode(string encodedStr)
    {
      JSONObject root = new JSONObject(encodedStr);
      return root;
    }

    /// <summary>
    /// Matching is on the exact runtime type, so a List&lt;object&gt; or a subclass of ArrayList
    /// fails every branch and yields null.
    /// </summary>
    public static JSONObject jsonObjectify(System.Object o)
    {
      JSONObject root = null;
      // A null value, also inside a list or dictionary, becomes a JSON null.
      if (o == null)
        return new JSONObject(JSONObject.Type.NULL);
      System.Type type = o.GetType();

      if (type == typeof(System.String))
      {
        root = new JSONObject();
        root.type = JSONObject.Type.STRING;
        root.str = (string)o;
      }
      else if (type == typeof(System.Collections.ArrayList))
      {
        root = new JSONObject();
        root.type = JSONObject.Type.ARRAY;
        System.Collections.ArrayList list = (System.Collections.ArrayList)o;

        for (int i = 0;i < list.Count; ++i)
          root.Add(jsonObjectify(list[i]));
      }
      else if (type == typeof(Dictionary<string, System.Object>))
      {
        root = new JSONObject();
        root.type = JSONObject.Type.OBJECT;
        Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)o;
        // Fields are added in the dictionary's enumeration order.
        Dictionary<string, System.Object>.Enumerator de = dict.GetEnumerator();

        while (de.MoveNext())
        {
          root.AddField(de.Current.Key, jsonObjectify(de.Current.Value));
        }
      }
      else if (type.IsPrimitive)
      {
        if (typeof(Boolean) == type)
        {
          root = new JSONObject();
          root.type = JSONObject.Type.BOOL;
          root.b = (Boolean)o;
        }
        else
        {
          double d = type == typeof(char) ? (char)o : System.Convert.ToDouble(o);
          root = new JSONObject();
          root.type = JSONObject.Type.NUMBER;
          root.n = d;
        }
      }
      return root;
    }
  }
}
