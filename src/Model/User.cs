/*
 * Binds the login response: RootObject reads the "user_info" object, and User maps its snake_case
 * keys onto properties through JsonProperty. pseudo_name and the two limit fields bind by their
 * own names.
 */
using Newtonsoft.Json;

namespace Evvavex.Core.Model
{
    public class User
    {
        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("username")]
        public string UserName { get; set; }

        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("employee_id")]
        public int EmployeeId { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("member_id")]
        public int MemberId { get; set; }

        public string pseudo_name { get; set; }
        /// <summary>
        /// Both limits arrive as strings and are not converted to numbers here.
        /// </summary>
        public string contacts_limit { get; set; }
        public string outlook_sync_limit { get; set; }

        /// <summary>
        /// C# concatenation treats null as empty, so FirstName "A" with a null LastName gives "A ",
        /// and both null give a single space.
        /// </summary>
        public string Name { get { return FirstName + " " + LastName; } }

    }
    public class RootObject
    {
        [JsonProperty("user_info")]
        public User User { get; set; }
    }
}
