/*
 * Checks that initialising the framework for the BMR2 branch fills each Framework slot with its
 * concrete manager type and creates a NotificationScheduler object, with no engine exceptions.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void InitFrameworkCreatesAndPublishesEveryManagerOfTheBranch()
    {
        // Every assertion below reads the static Framework properties that this one call sets.
        FrameworkSelector.InitFramework(FrameworkType.FrameworkBMR2, false);

        Assert.IsType<Localizer>(Framework.Localizer);
        Assert.IsType<RuntimeDataStorage>(Framework.RuntimeDataStorage);
        Assert.IsType<SoundManager>(Framework.SoundManager);
        Assert.IsType<MenuManager>(Framework.MenuManager);
        Assert.IsType<BMR2_GameManager>(Framework.GameManager);
        Assert.IsType<IAPManager>(Framework.IAPManager);
        Assert.IsType<BMR2_ThemeManager>(Framework.ThemeManager);
        Assert.IsType<BMR2_SaveDataManager>(Framework.SaveDataManager);
        Assert.NotNull(GameObject.Find("NotificationScheduler").GetComponent<NotificationScheduler>());
        Assert.Empty(EngineHost.Exceptions);
    }
}
