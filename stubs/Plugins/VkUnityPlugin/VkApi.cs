// Stand-in for the VK sign-in plug-in and the VK API server: answers from users, friends, groups and scores the host adds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    public class VkApi : MonoBehaviour
    {
        public static VkApi VkApiInstance;

        // Host data: the signed-in user, the connection, and the delay of an answer (0 = inside Call).
        public int userId;
        public bool isConnected = true;
        public float responseDelay;

        private readonly Dictionary<int, VKUser> users = new Dictionary<int, VKUser>();
        private readonly List<int> friends = new List<int>();
        private readonly Dictionary<int, VKGroup> groups = new Dictionary<int, VKGroup>();
        private readonly Dictionary<string, Dictionary<int, int>> scores = new Dictionary<string, Dictionary<int, int>>();
        private static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

        public event Action LoggedIn = delegate { };
        public event Action LoggedOut = delegate { };

        public bool IsUserLoggedIn { get; private set; }

        private void Awake()
        {
            VkApiInstance = this;
        }

        public void AddUser(int id, string firstName, string lastName, string photo200)
        {
            users[id] = new VKUser { id = id, first_name = firstName, last_name = lastName, photo_200 = photo200 };
        }

        public void AddFriend(int id)
        {
            friends.Add(id);
        }

        public void AddGroup(int id, string name, bool isMember)
        {
            groups[id] = new VKGroup { id = id, name = name, is_member = isMember ? 1 : 0 };
        }

        public void SetScore(int userId, string type, int score)
        {
            if (!scores.ContainsKey(type))
            {
                scores[type] = new Dictionary<int, int>();
            }
            scores[type][userId] = score;
        }

        public void Login()
        {
            // Signs in at once, with none of the authorization step the plug-in shows.
            IsUserLoggedIn = true;
            LoggedIn();
        }

        public void Logout()
        {
            IsUserLoggedIn = false;
            LoggedOut();
        }

        public void Call(VKRequest request)
        {
            // With no delay the callback runs before Call returns; the real plug-in answers only
            // after a network round trip.
            if (responseDelay > 0f)
            {
                StartCoroutine(AnswerLater(request));
            }
            else
            {
                Answer(request);
            }
        }

        private IEnumerator AnswerLater(VKRequest request)
        {
            yield return new WaitForSeconds(responseDelay);
            Answer(request);
        }

        private void Answer(VKRequest request)
        {
            string[] parts = request.url.Split('?');
            Dictionary<string, string> args = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    args[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }

            string error = !isConnected ? "Network error: no connection"
                : !IsUserLoggedIn ? "User authorization failed: not logged in"
                : null;
            object result = error == null ? Reply(parts[0], args, out error) : null;
            if (error == null)
            {
                request.response = JsonSerializer.Serialize(new { response = result }, json);
            }
            else
            {
                request.error = error;
            }
            request.CallBackFunction(request);
        }

        private object Reply(string method, Dictionary<string, string> args, out string error)
        {
            // Only the arguments read below count; no access token or API version is checked,
            // unlike the VK server, which checks both.
            error = null;
            string value;
            List<int> ids;
            switch (method)
            {
                case "users.get":
                    ids = args.TryGetValue("user_ids", out value) ? Ids(value) : new List<int> { userId };
                    error = Unknown(ids, users.ContainsKey, "user");
                    return error == null ? ids.Select(id => users[id]).ToList() : null;

                case "groups.getById":
                    ids = Ids(args["group_ids"]);
                    error = Unknown(ids, groups.ContainsKey, "group");
                    return error == null ? ids.Select(id => groups[id]).ToList() : null;

                case "groups.join":
                    ids = Ids(args["group_id"]);
                    error = Unknown(ids, groups.ContainsKey, "group");
                    if (error == null)
                    {
                        groups[ids[0]].is_member = 1;
                    }
                    return 1;

                case "apps.getLeaderboard":
                    Dictionary<int, int> board;
                    if (!scores.TryGetValue(args["type"], out board))
                    {
                        board = new Dictionary<int, int>();
                    }
                    bool global = args["global"] == "1";
                    List<KeyValuePair<int, int>> entries = board
                        .Where(entry => global || entry.Key == userId || friends.Contains(entry.Key))
                        .OrderByDescending(entry => entry.Value).ToList();
                    return new
                    {
                        count = entries.Count,
                        items = entries.Select(entry => new { user_id = entry.Key, score = entry.Value }),
                        profiles = entries.Select(entry => users[entry.Key])
                    };

                default:
                    error = "Unknown method passed: " + method;
                    return null;
            }
        }

        private static string Unknown(List<int> ids, Func<int, bool> known, string kind)
        {
            foreach (int id in ids)
            {
                if (!known(id))
                {
                    return "Invalid " + kind + " id: " + id;
                }
            }
            return null;
        }

        private static List<int> Ids(string list)
        {
            // Numeric ids only: a short name throws FormatException here, though VK accepts short
            // names.
            return list.Split(',').Select(int.Parse).ToList();
        }
    }
}
