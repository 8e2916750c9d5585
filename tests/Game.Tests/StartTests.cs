using UnityEngine;
using Xunit;

public class StartTests : TestScene
{
    // 第一个场景: 读取条走到头, GodBLL 启动完成, 打开主菜单
    [Fact]
    public void LoadingScreenRunsToTheMainMenu()
    {
        Start();
        Frames(60);
        Assert.Null(GameObject.Find("StartLoadingBLL"));
        Assert.NotNull(GodBLL.ins);
        Assert.NotNull(GodBLL.publicData);
        Assert.NotNull(Object.FindObjectOfType<MainMenuBLL>());
    }
}
