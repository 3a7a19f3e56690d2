namespace Eldavel.Tests
{
    public class SignInTests
    {
        [Fact]
        public void SignInDownloadsTheOrganisationsAssets()
        {
            using var phone = new Phone();
            string screen = phone.Do("screen");
            Assert.Contains("AssetListActivity", screen);
            Assert.Contains("Kitchen Sink Tap", screen);
        }
    }
}
