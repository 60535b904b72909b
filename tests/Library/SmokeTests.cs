using Xunit;
namespace RemoteSupport.Tests.Library {
  public class SmokeTests { [Fact] public void Api() { Assert.Equal("https://localhost:5443", Common.Client.Api.BaseUrl); } }
}
