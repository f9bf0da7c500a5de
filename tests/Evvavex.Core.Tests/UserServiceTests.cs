/*
 * Tests sign-in, sign-out, access codes and employee type against the server script, which is
 * started once for the whole class through the class fixture.
 */
using Evvavex.Core.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvavex.Core.Tests
{
    public class UserServiceTests : IClassFixture<StandInServer>
    {
        private readonly UserService service = new UserService();

        [Fact]
        public void SignInReadsTheAccountAndSignOutClearsIt()
        {
            var user = service.Login("ann.lee@example.com", "ann-secret", 1);

            Assert.True(user.Success);
            Assert.Equal("Ann Lee", user.Name);
            Assert.Equal(41, user.MemberId);
            Assert.Equal("Ann L.", user.pseudo_name);
            Assert.False(string.IsNullOrEmpty(user.Token));
            // Login keeps this same object in Utility.UserInfo, where the payload code reads the
            // member id.
            Assert.Same(user, Utility.UserInfo);

            Assert.True(service.LogOut());
            Assert.Null(Utility.UserInfo);
        }

        [Fact]
        public void WrongPasswordDoesNotSignIn()
        {
            var user = service.Login("ann.lee@example.com", "wrong", 1);

            Assert.False(user.Success);
            // A refused sign-in returns a user with Success false, not null, which is why Program
            // checks both.
            Assert.Null(user.Token);
        }

        [Fact]
        public void OnlyAListedAccessCodeIsAccepted()
        {
            // The reply comes back as an object and is cast to JToken to read "success".
            var accepted = (JToken)service.IsValidAccessCode("CAMP-1001", "K7Q2-9XPL", 41, "Ann L.");
            var refused = (JToken)service.IsValidAccessCode("CAMP-1001", "0000-0000", 41, "Ann L.");

            Assert.True((bool)accepted["success"]);
            Assert.False((bool)refused["success"]);
        }

        [Fact]
        public void EmployeeTypeIsValidOnlyForTheSameId()
        {
            Assert.True(service.IsValidEmployeeType(301, 301));
            Assert.False(service.IsValidEmployeeType(301, 302));
        }
    }
}
