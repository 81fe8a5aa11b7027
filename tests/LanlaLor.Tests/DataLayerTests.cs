/*
 * Checks the data layer without any UI. DataService is initialized against this test's own
 * ErpServerProcess with a token callback that reads a local variable, so the same calls go
 * anonymous until the variable is set and authorized afterwards. The assembly attribute turns off
 * parallel runs for every test here, which the static server, device folder and environment
 * variables used by AppSession need.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using LanlaLor.DAL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanlaLor.Tests
{
    public class DataLayerTests
    {
        [Fact]
        public async Task SignsInAndReadsTheCurrentUserWithTheToken()
        {
            using var server = new ErpServerProcess();
            string token = null;
            DataService.Init(false, server.Url, new Dictionary<string, string> { ["X-EDU-ERP-CLIENT-APP-VERSION"] = "1.0" },
                null, new HttpClientHandler(), () => token, true);

            var wrong = await DataService.AccountDataService.Authorization(Seed.Phone, "wrong", default);
            Assert.NotEqual(RequestStatus.Ok, wrong.Status);
            // A refused sign-in may carry no Data at all, hence the null-conditional access.
            Assert.Null(wrong.Data?.AccessToken);

            var anonymous = await DataService.AccountDataService.CurrentUser(default);
            Assert.Equal(RequestStatus.Unauthorized, anonymous.Status);

            var signIn = await DataService.AccountDataService.Authorization(Seed.Phone, Seed.Password, default);
            Assert.Equal(RequestStatus.Ok, signIn.Status);
            token = signIn.Data.AccessToken;
            Assert.False(string.IsNullOrEmpty(token));

            var user = await DataService.AccountDataService.CurrentUser(default);
            Assert.Equal(RequestStatus.Ok, user.Status);
            Assert.NotEmpty(user.Data.Children);
        }
    }
}
