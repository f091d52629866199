/*
 * Drives the point-game screen that PointGameScene builds, using text commands ("click", "drag",
 * "gate", "send", "net"), and checks the resulting objects, texts and log output. Progress is
 * seeded through PointGameDataMgr.Instance.passGateIndex before StartScene, with one entry per
 * chapter. The helpers read a gate's lock and pass marks and whether its button takes presses.
 * There are six chapters of 240 gates each, 1440 in all.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    private const string Chapter = Panel + "ZJList/Viewport/Content/Btn_ZJ";
    private const string Title = Panel + "Img_Bg/Img_Title/Txt_ZhangJieTip";
    private const string Total = Panel + "Img_Bg/Img_Title/Txt_ToalPassTip";

    private static bool Shows(int gate, string mark) => PointGameScene.Gate(gate).transform.Find(mark).gameObject.activeSelf;

    private static bool CanPress(int gate) => PointGameScene.Gate(gate).GetComponent<Button>().interactable;

    /// <summary>
    /// This is the horizontal offset of the page strip. Per the snap test, each page is 550 units
    /// wide.
    /// </summary>
    private static float PagesX => Find(PointGameScene.GatePages).transform.localPosition.x;

    [Fact]
    public void OpensWithAllGatesCountsAnimationsAndAds()
    {
        StartScene();
        Assert.Equal(10, Find(PointGameScene.GatePages).transform.childCount);
        Assert.Equal("240", PointGameScene.Gate(240).transform.Find("Txt_Index").GetComponent<Text>().text);
        Assert.Equal("0/240", Text(Chapter + "6/Txt_PassTip").text);
        Assert.Equal("0/1440", Text(Total).text);
        // Both ads are requested at start, in this order.
        Assert.Contains("Ad: express full-screen video\nAd: express banner", output.ToString());
        // The title fades in: it is nearly transparent on the first frame and fully opaque after
        // 0.6 s.
        Assert.True(Text(Title).color.a < 0.1f);
        Frames(0.6f);
        Assert.Equal(1f, Text(Title).color.a);
    }

    [Fact]
    public void ShowsEachChaptersProgressFromNoneToAll()
    {
        // Each entry is the next playable gate of its chapter. 1 means none passed, 6 means five
        // passed, and 241 means all 240 passed, giving 0+5+240 = 245.
        PointGameDataMgr.Instance.passGateIndex = new int[] { 1, 6, 241, 1, 1, 1 };
        StartScene();
        Assert.True(CanPress(1) && !CanPress(2) && Shows(2, "Img_Lock"));
        Assert.Equal("5/240", Text(Chapter + "2/Txt_PassTip").text);
        Assert.Equal("245/1440", Text(Total).text);
        PointGameScene.Command("click " + Chapter + "2");
        // In chapter two, gate 5 is passed, gate 6 is open without a lock, and gate 7 still takes
        // no press.
        Assert.True(Shows(5, "Img_Pass") && CanPress(6) && !Shows(6, "Img_Pass") && !Shows(6, "Img_Lock") && !CanPress(7));
        PointGameScene.Command("click " + Chapter + "3");
        // Once every gate is passed, the last one stays pressable.
        Assert.True(Shows(240, "Img_Pass") && CanPress(240));
        Assert.Equal("240/240", Text(Chapter + "3/Txt_PassTip").text);
    }

    [Fact]
    public void ChoosingAChapterShowsItAndIsRememberedForTheNextStart()
    {
        StartScene();
        // Dragging off page 0 first shows that choosing a chapter brings the pages back to 0.
        PointGameScene.Command("drag -600");
        Frames(0.5f);
        PointGameScene.Command("click " + Chapter + "3");
        Assert.Equal("第三章", Text(Title).text);
        Assert.Equal(new Color(0f, 0.65f, 0f), PointGameScene.Gate(100).GetComponent<Image>().color);
        Assert.Equal(1.15f, Find(Chapter + "3").transform.localScale.x);
        Assert.True(Find(Chapter + "3/Img_Flag").activeSelf && !Find(Chapter + "1/Img_Flag").activeSelf);
        Assert.Equal(0f, PagesX);
        Assert.Contains("GoToNextGuid", output.ToString());
        // Reloading and starting again checks that the chosen chapter survives a scene reload.
        SceneManager.LoadScene(1);
        StartScene();
        Assert.Equal("第三章", Text(Title).text);
    }

    [Fact]
    public void LettingGoSnapsToTheNearestPageWithinTheFirstAndLast()
    {
        StartScene();
        // -700 is past the middle of the first 550-wide page, so the strip snaps to page 1 at -550
        // and the dot indicator follows.
        PointGameScene.Command("drag -700");
        Frames(0.5f);
        Assert.True(PagesX == -550f && Find(Panel + "SelectedPanelTip/Bg1/White").activeSelf && !Find(Panel + "SelectedPanelTip/Bg0/White").activeSelf);
        // Extreme drags clamp to the last page (9 × -550 = -4950) and then to the first page (0).
        PointGameScene.Command("drag -99999");
        Frames(0.5f);
        Assert.True(PagesX == -4950f && Find(Panel + "SelectedPanelTip/Bg9/White").activeSelf);
        PointGameScene.Command("drag 99999");
        Frames(0.5f);
        Assert.True(PagesX == 0f && Find(Panel + "SelectedPanelTip/Bg0/White").activeSelf);
    }

    [Fact]
    public void EnteringAPassedGateHidesTheScreenAndOpensItButALockedOneTakesNoPress()
    {
        // 3 means gates 1 and 2 are passed and gate 3 is open, so gate 4 is locked and the screen
        // stays.
        PointGameDataMgr.Instance.passGateIndex[0] = 3;
        StartScene();
        PointGameScene.Command("gate 4");
        Assert.True(Find(MainPanel).activeSelf);
        PointGameScene.Command("gate 2");
        Assert.Equal(2, PointGameDataMgr.Instance.curGateIndex);
        Assert.False(Find(MainPanel).activeSelf);
        // The locked press logs only "nothing to press". Gate 2 plays the click sound and then
        // opens.
        Assert.EndsWith("nothing to press\nPlay audio_normalClick at volume 1\nOpenPointGameCanvas 2\n", output.ToString());
    }

    [Fact]
    public void ReturnMainLoadsTheMainScene()
    {
        StartScene();
        PointGameScene.Command("click " + Panel + "Btn_ReturnMain");
        Assert.Contains("Play audio_normalClick at volume 1\nLoadScene 0", output.ToString());
        Assert.Null(Find("PointGameUI"));
    }

    [Fact]
    public void BackFromAGateShowsTheCurrentChapterAfresh()
    {
        StartScene();
        PointGameScene.Command("click " + Chapter + "2");
        PointGameScene.Command("gate 1");
        // Progress changes while the gate is open, so coming back must re-read it and show 1/240.
        PointGameDataMgr.Instance.passGateIndex[1] = 2;
        PointGameScene.Command("send OpenPointUICanvas");
        Assert.True(Find(MainPanel).activeSelf);
        Assert.Equal("第二章", Text(Title).text);
        Assert.Equal("1/240", Text(Chapter + "2/Txt_PassTip").text);
        Assert.True(Shows(1, "Img_Pass") && CanPress(2));
    }

    [Fact]
    public void TipCanvasOpensAndGoesBackToTheGate()
    {
        StartScene();
        // Going back from the tip canvas returns to whatever gate is current, here 9.
        PointGameDataMgr.Instance.curGateIndex = 9;
        PointGameScene.Command("send OpenTipCanvas");
        Assert.True(Find("TipCanvas/TipPanel").activeSelf);
        PointGameScene.Command("click TipCanvas/TipPanel/Btn_Back");
        Assert.False(Find("TipCanvas/TipPanel").activeSelf);
        Assert.Contains("Play audio_normalClick at volume 1\nOpenPointGameCanvas 9", output.ToString());
    }

    [Fact]
    public void EachSoundPlaysItsClipAndTheTimerAtHalfVolume()
    {
        StartScene();
        AudioMgr.Instance.PlayAudio(AudioType.Timer);
        AudioMgr.Instance.PlayAudio(AudioType.Warning);
        // The timer plays at half volume, while Warning plays audio_divZero at full volume.
        Assert.Contains("Play audio_timer at volume 0.5\nPlay audio_divZero at volume 1", output.ToString());
    }

    [Fact]
    public void ASilentAudioMgrPlaysNothing()
    {
        StartScene();
        AudioMgr.Instance.isAudioCanPlay = false;
        PointGameScene.Command("gate 1");
        // With sound off, even entering a gate logs no play line.
        Assert.DoesNotContain("Play ", output.ToString());
    }
}
