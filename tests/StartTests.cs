using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartsOnTheIntroThenTheMenu()
    {
        Shell shell = Harness.Start();
        Assert.Contains("intro: studio logo", shell.Intro);
        Assert.Contains("Pip the Recruit", shell.Intro);
        string screen = shell.Do("look");
        Assert.Contains("== Menu ==", screen);
        Assert.Contains("music: Menu", screen);
    }
}
