using Xunit;

public class TestSceneTests
{
    [Fact]
    public void TestComputes1100For45000AndSampleInfoDrawsItsLink()
    {
        using (Play play = new Play())
        {
            play.Do("load Test");
            play.Do("type 45000");
            play.Do("button 计算");
            string gui = play.Do("gui");
            Assert.Contains("TextField: 1100", gui);
            Assert.Contains("Button: http://itween.pixelplacement.com", gui);
        }
    }
}
