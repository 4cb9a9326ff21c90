// Plain stand-in for the game's servers: reads the replies file, a JSON list of rules, into
// values of the exact types the client casts to. It computes nothing of the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using ExitGames.Client.Photon;

namespace GameServer
{
    /// <summary>
    /// One rule of the replies file. Exactly one of "op" (an operation code), "event" (the code of
    /// an event the client raises, answered only by what the rule pushes) or "connect": true (a new
    /// connection) says what it answers; the first rule in file order that fits is used. "match"
    /// compares one operation parameter, or one byte key of a raised event's data, by type and value.
    /// An operation's answer has "returnCode" (default 0), "debugMessage" and "params". After the
    /// answer the rule pushes, in this order, the operation replies of its "replies" list, each
    /// {"op": code, "returnCode": n, "debugMessage": text, "params": {...}} (only "op" required),
    /// as the server sends a reply that no request asked for, then the events of its "events"
    /// list, each {"code": code, "params": {...}}.
    /// </summary>
    public sealed class ReplyRule
    {
        public RequestKind Kind { get; set; }
        public byte Code { get; set; }
        /// <summary>When set, the rule fits only clients that connected with this application name.</summary>
        public string App { get; set; }
        public byte? MatchKey { get; set; }
        public object MatchValue { get; set; }
        public short ReturnCode { get; set; }
        public string DebugMessage { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }
        /// <summary>The pushed operation replies, then the pushed events.</summary>
        public List<WireMessage> Pushes { get; set; } = new List<WireMessage>();

        public bool Fits(ReceivedRequest request)
        {
            if (request.Kind != Kind || (Kind != RequestKind.Connect && request.Code != Code))
            {
                return false;
            }
            if (App != null && App != request.AppName)
            {
                return false;
            }
            return MatchKey == null || WireFormat.Describe(request.Get(MatchKey.Value)) == WireFormat.Describe(MatchValue);
        }
    }

    /// <summary>
    /// Parses the replies file. Typed values are written {"int":5}, {"byte":1}, {"short":2},
    /// {"long":3}, {"float":1.5}, {"double":2.5}, {"bool":true}, {"string":"a"}, {"int[]":[1,2]}
    /// (also byte[], short[], long[], float[], double[], bool[], string[]),
    /// {"object[]":[typed, ...]}, {"hashtable":[[typedKey, typedValue], ...]},
    /// {"dict":[[byteKey, typedValue], ...]} for Dictionary&lt;byte,object&gt;,
    /// {"intdict":[[1,2], ...]} for Dictionary&lt;int,int&gt;, or null. A bare string, true/false or
    /// whole number stands for a string, bool or int.
    /// </summary>
    public static class Replies
    {
        public static List<ReplyRule> Parse(string json)
        {
            JsonDocumentOptions options = new JsonDocumentOptions();
            options.CommentHandling = JsonCommentHandling.Skip;
            options.AllowTrailingCommas = true;
            using (JsonDocument document = JsonDocument.Parse(json, options))
            {
                if (document.RootElement.ValueKind != JsonValueKind.Array)
                {
                    throw new FormatException("the replies file must be a JSON list of rules");
                }
                List<ReplyRule> rules = new List<ReplyRule>();
                foreach (JsonElement element in document.RootElement.EnumerateArray())
                {
                    try
                    {
                        rules.Add(ParseRule(element));
                    }
                    catch (Exception e)
                    {
                        throw new FormatException("rule " + rules.Count + ": " + e.Message, e);
                    }
                }
                return rules;
            }
        }

        private static ReplyRule ParseRule(JsonElement element)
        {
            ReplyRule rule = new ReplyRule();
            JsonElement value;
            if (element.TryGetProperty("op", out value))
            {
                rule.Kind = RequestKind.Operation;
                rule.Code = value.GetByte();
            }
            else if (element.TryGetProperty("event", out value))
            {
                rule.Kind = RequestKind.Event;
                rule.Code = value.GetByte();
            }
            else if (element.TryGetProperty("connect", out value))
            {
                rule.Kind = RequestKind.Connect;
            }
            else
            {
                throw new FormatException("it has none of op, event or connect");
            }
            if (element.TryGetProperty("app", out value))
            {
                rule.App = value.GetString();
            }
            if (element.TryGetProperty("match", out value))
            {
                rule.MatchKey = value.GetProperty("key").GetByte();
                rule.MatchValue = ParseValue(value.GetProperty("value"));
            }
            WireMessage answer = ParseMessage(WireKind.Response, rule.Code, element);
            rule.ReturnCode = answer.ReturnCode;
            rule.DebugMessage = answer.Text;
            rule.Parameters = answer.Parameters;
            if (element.TryGetProperty("replies", out value))
            {
                foreach (JsonElement item in value.EnumerateArray())
                {
                    rule.Pushes.Add(ParseMessage(WireKind.Response, item.GetProperty("op").GetByte(), item));
                }
            }
            if (element.TryGetProperty("events", out value))
            {
                foreach (JsonElement item in value.EnumerateArray())
                {
                    rule.Pushes.Add(ParseMessage(WireKind.Event, item.GetProperty("code").GetByte(), item));
                }
            }
            return rule;
        }

        /// <summary>A response or an event: "returnCode", "debugMessage" and "params" when given.</summary>
        private static WireMessage ParseMessage(WireKind kind, byte code, JsonElement element)
        {
            WireMessage message = new WireMessage();
            message.Kind = kind;
            message.Code = code;
            JsonElement value;
            if (element.TryGetProperty("returnCode", out value))
            {
                message.ReturnCode = value.GetInt16();
            }
            if (element.TryGetProperty("debugMessage", out value))
            {
                message.Text = value.GetString();
            }
            message.Parameters = element.TryGetProperty("params", out value) ? ParseParameters(value) : new Dictionary<byte, object>();
            return message;
        }

        /// <summary>{"0": typed, "1": typed} to Dictionary&lt;byte,object&gt;; JSON null stays null.</summary>
        public static Dictionary<byte, object> ParseParameters(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            foreach (JsonProperty property in element.EnumerateObject())
            {
                parameters[byte.Parse(property.Name, CultureInfo.InvariantCulture)] = ParseValue(property.Value);
            }
            return parameters;
        }

        public static object ParseValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number: return element.GetInt32();
                case JsonValueKind.Object: break;
                default: throw new FormatException("not a typed value: " + element);
            }
            JsonProperty[] properties = element.EnumerateObject().ToArray();
            if (properties.Length != 1)
            {
                throw new FormatException("a typed value has one property: " + element);
            }
            JsonElement v = properties[0].Value;
            switch (properties[0].Name)
            {
                case "byte": return v.GetByte();
                case "short": return v.GetInt16();
                case "int": return v.GetInt32();
                case "long": return v.GetInt64();
                case "float": return v.GetSingle();
                case "double": return v.GetDouble();
                case "bool": return v.GetBoolean();
                case "string": return v.GetString();
                case "byte[]": return v.EnumerateArray().Select(x => x.GetByte()).ToArray();
                case "short[]": return v.EnumerateArray().Select(x => x.GetInt16()).ToArray();
                case "int[]": return v.EnumerateArray().Select(x => x.GetInt32()).ToArray();
                case "long[]": return v.EnumerateArray().Select(x => x.GetInt64()).ToArray();
                case "float[]": return v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                case "double[]": return v.EnumerateArray().Select(x => x.GetDouble()).ToArray();
                case "bool[]": return v.EnumerateArray().Select(x => x.GetBoolean()).ToArray();
                case "string[]": return v.EnumerateArray().Select(x => x.GetString()).ToArray();
                case "object[]": return v.EnumerateArray().Select(ParseValue).ToArray();
                case "hashtable":
                {
                    Hashtable table = new Hashtable();
                    foreach (JsonElement pair in v.EnumerateArray())
                    {
                        table[ParseValue(pair[0])] = ParseValue(pair[1]);
                    }
                    return table;
                }
                case "dict":
                {
                    Dictionary<byte, object> dict = new Dictionary<byte, object>();
                    foreach (JsonElement pair in v.EnumerateArray())
                    {
                        dict[pair[0].GetByte()] = ParseValue(pair[1]);
                    }
                    return dict;
                }
                case "intdict":
                {
                    Dictionary<int, int> dict = new Dictionary<int, int>();
                    foreach (JsonElement pair in v.EnumerateArray())
                    {
                        dict[pair[0].GetInt32()] = pair[1].GetInt32();
                    }
                    return dict;
                }
                default: throw new FormatException("unknown value type \"" + properties[0].Name + "\"");
            }
        }
    }
}
