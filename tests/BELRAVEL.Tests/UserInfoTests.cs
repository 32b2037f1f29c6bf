using System;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>
    /// J14: the user comes from the directory that BELRAVEL_LDAP_PATH names (.ci/slapd starts it with the user jdoe).
    /// </summary>
    public class UserInfoTests
    {
        [Fact]
        public void UserComesFromTheDirectory()
        {
            belravelUserInfo user = new belravelUserInfo("jdoe");

            Assert.Equal("John", user.Firstname);
            Assert.Equal("Doe", user.Lastname);
            Assert.Equal("JD", user.Initials);
            Assert.Equal("jdoe@belravel.test", user.Email);
            Assert.Equal("+49 30 1234567", user.Phone);
            Assert.Equal("Doe, John", user.Displayname);
        }

        [Fact]
        public void UnknownUserIsNotLoaded()
        {
            // The name "nobody" is not in that directory, so LoadFromAD reports false instead of
            // throwing.
            Assert.False(new belravelUserInfo().LoadFromAD("nobody"));
            // The constructor that takes a name throws when the load fails, unlike LoadFromAD.
            Assert.Throws<Exception>(() => new belravelUserInfo("nobody"));
        }
    }
}
