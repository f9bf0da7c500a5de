/*
 * Declares sign-in, sign-out, access code checking and employee type comparison for the current
 * user.
 */
using Evvavex.Core.Model;

namespace Evvavex.Core.Services.Interfaces
{
    public interface IUserService
    {
        object IsValidAccessCode(string campUID, string accessCode, int employID, string pseudo_name);
        bool IsValidEmployeeType(int excelEmployeeID, int remoteEmployeID);
        User Login(string email, string password, int type);
        bool LogOut();
    }
}
