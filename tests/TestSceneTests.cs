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
            // Text that is not a number leaves the amount as it was.
            play.Do("type 4x");
            play.Run(0.1f);
            Assert.Contains("TextField: 45000", play.Do("gui"));
            Assert.Contains("Button: http://itween.pixelplacement.com", gui);
        }
    }
}
