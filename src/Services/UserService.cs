/*
 * Sends account and access-code requests through ApiClient and keeps the logged-in user in
 * Utility.UserInfo. Login writes that shared value and LogOut clears it. Every method catches its
 * own exceptions, logs them at Info level and returns a fallback value instead of throwing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Evvavex.Core.BusinessLogic;
using Evvavex.Core.Model;
using Evvavex.Core.Helpers;
using Evvavex.Core.Services.Interfaces;
using System;
using System.Dynamic;
using System.Reflection;
using log4net;

namespace Evvavex.Core.Services
{
    public class UserService : IUserService
    {
        /// <summary>
        /// One logger for the class, named after UserService through reflection.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Validates a campaign access code for a member.
        /// </summary>
        /// <param name="campUID"></param>
        /// <param name="accessCode"></param>
        /// <param name="employID"></param>
        /// <param name="pseudo_name"></param>
        /// <returns>parsed json, or the raw response when empty</returns>
        public object IsValidAccessCode(string campUID, string accessCode, int employID, string pseudo_name)
        {
            string responseString = null;

            try
            {
                dynamic postObject = new ExpandoObject();

                postObject.campaign_uid = campUID;
                postObject.access_code = accessCode;
                postObject.member_id = employID;
                postObject.pseudo_name = pseudo_name;

                // The employee id is sent under the member_id key.
                responseString = ApiClient.ApiCall("plugin/validate/access_code/", HttpMethod.POST, postObject);

                // Callers get one of three results: a JToken for a non-empty body, the null or
                // empty string itself, or, if JToken.Parse throws, the raw unparsed text.
                if (!String.IsNullOrEmpty(responseString))
                {
                    return JToken.Parse(responseString);
                }
                else
                {
                    return responseString;
                }
            }
            catch (Exception ex)
            {
                logger.Info("Exception in UserService Calss IsValidAccessCode method : \r\n" + ex);
                return responseString;
            }

        }
        public bool IsValidEmployeeType(int excelEmployeeID, int remoteEmployeID)
        {
            try
            {
                // Plain integer equality: 7 and 7 give true, 7 and 8 give false.
                if (excelEmployeeID == remoteEmployeID)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                logger.Info("Exception in UserService Calss IsValidEmployeeType method : \r\n" + ex);
                return false;
            }

        }
        public User Login(string email, string password, int type)
        {
            try
            {
                dynamic postObject = new ExpandoObject();
                postObject.email = email;
                postObject.password = password;
                postObject.type = type;

                // Sends the password in the request object as given, with no hashing here.
                string responseString = ApiClient.ApiCall("plugin/login/", HttpMethod.POST, postObject);

                if (!String.IsNullOrEmpty(responseString))
                {
                    // A body of "null" makes root null, so root.User throws and the catch returns
                    // null. A body without "user_info" returns null after setting Utility.UserInfo
                    // to null.
                    var root = JsonConvert.DeserializeObject<RootObject>(responseString);
                    // Saved before returning, so later code reading Utility.UserInfo sees this
                    // user.
                    Utility.UserInfo = root.User;

                    return root.User;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                logger.Info("Exception in UserService Calss Login method : \r\n" + ex);
                return null;
            }

        }
        public bool LogOut()
        {
            try
            {
                // Only clears the shared user. No request is sent to the server.
                Utility.UserInfo = null;
                return true;
            }
            catch (Exception ex)
            {
                logger.Info("Exception in UserService Calss LogOut method : \r\n" + ex);
                return false;
            }

        }
    }
}
