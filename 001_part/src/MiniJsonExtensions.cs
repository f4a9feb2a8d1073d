/*
 * Extension methods wrapping MiniJSON: two encode a Hashtable or a string dictionary, and two
 * decode a JSON string and cast the result.
 */
using System.Collections;
using System.Collections.Generic;

public static class MiniJsonExtensions
{
    public static string toJson( this Hashtable obj )
    {
        return MiniJSON.jsonEncode(obj);
    }


    public static string toJson( this Dictionary<string,string> obj )
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static ArrayList arrayListFromJson( this string json )
    {
        // The as cast gives null when the JSON is not an array.
        return MiniJSON.jsonDecode(json) as ArrayList;
    }


    public static Hashtable hashtableFromJson( this string json )
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }
}
