using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    private const string Chapters = Panel + "ZJList/Viewport/Content/Btn_ZJ";
    private const string Title = Panel + "Img_Bg/Img_Title/Txt_ZhangJieTip";

    [Fact]
    public void OpensWithAllGatesCountsAnimationsAndAds()
    {
        StartScene();
        Assert.Equal(10, Find(PointGameScene.GatePages).transform.childCount);
        Assert.Equal("240", Gate(240).transform.Find("Txt_Index").GetComponent<Text>().text);
        Assert.True(Gate(1).GetComponent<Button>().interactable);
        Assert.False(Gate(2).GetComponent<Button>().interactable);
        Assert.Equal("0/240", Text(Chapters + "6/Txt_PassTip").text);
        Assert.Equal("0/1440", Text(Panel + "Img_Bg/Img_Title/Txt_ToalPassTip").text);
        Assert.Contains("Ad: express full-screen video\nAd: express banner", output.ToString());
        Assert.True(Text(Title).color.a < 0.1f);
        Frames(0.6f);
        Assert.Equal(1f, Text(Title).color.a);
        Assert.Equal(-235f, Find(Panel + "SV_GateSelected/Viewport").transform.localPosition.x);
    }

    [Fact]
    public void ShowsEachChaptersProgressFromNoneToAll()
    {
        PointGameDataMgr.Instance.passGateIndex = new int[] { 1, 6, 241, 1, 1, 1 };
        StartScene();
        Assert.Equal("5/240", Text(Chapters + "2/Txt_PassTip").text);
        Assert.Equal("240/240", Text(Chapters + "3/Txt_PassTip").text);
        Assert.Equal("245/1440", Text(Panel + "Img_Bg/Img_Title/Txt_ToalPassTip").text);
        PointGameScene.Command("click " + Chapters + "2");
        Assert.True(Gate(5).transform.Find("Img_Pass").gameObject.activeSelf);
        Assert.True(Gate(6).GetComponent<Button>().interactable);
        Assert.False(Gate(6).transform.Find("Img_Lock").gameObject.activeSelf || Gate(6).transform.Find("Img_Pass").gameObject.activeSelf);
        Assert.True(Gate(7).transform.Find("Img_Lock").gameObject.activeSelf);
        PointGameScene.Command("click " + Chapters + "3");
        Assert.True(Gate(240).transform.Find("Img_Pass").gameObject.activeSelf);
    }

    [Fact]
    public void ChoosingAChapterShowsItAndIsRememberedForTheNextStart()
    {
        StartScene();
        PointGameScene.Command("drag -600");
        Frames(0.5f);
        PointGameScene.Command("click " + Chapters + "3");
        Color green = new Color(0f, 0.65f, 0f);
        Assert.Equal("第三章", Text(Title).text);
        Assert.Equal(green, Gate(100).GetComponent<Image>().color);
        Assert.Equal(1.15f, Find(Chapters + "3").transform.localScale.x);
        Assert.True(Find(Chapters + "3/Img_Flag").activeSelf);
        Assert.False(Find(Chapters + "1/Img_Flag").activeSelf);
        Assert.Equal(0f, Find(PointGameScene.GatePages).transform.localPosition.x);
        Assert.True(Find(Panel + "SelectedPanelTip/Bg0/White").activeSelf);
        Assert.Contains("GoToNextGuid", output.ToString());
        SceneManager.LoadScene(1);
        StartScene();
        Assert.Equal("第三章", Text(Title).text);
        Assert.Equal(green, Text(Title).color with { a = 1f });
    }

    [Fact]
    public void LettingGoSnapsToTheNearestPage()
    {
        StartScene();
        PointGameScene.Command("drag -700");
        Frames(0.5f);
        Assert.Equal(-550f, Find(PointGameScene.GatePages).transform.localPosition.x);
        Assert.True(Find(Panel + "SelectedPanelTip/Bg1/White").activeSelf);
        Assert.False(Find(Panel + "SelectedPanelTip/Bg0/White").activeSelf);
    }

    [Fact]
    public void SnapStaysWithinTheFirstAndLastPage()
    {
        StartScene();
        PointGameScene.Command("drag -99999");
        Frames(0.5f);
        Assert.Equal(-4950f, Find(PointGameScene.GatePages).transform.localPosition.x);
        Assert.True(Find(Panel + "SelectedPanelTip/Bg9/White").activeSelf);
        PointGameScene.Command("drag 99999");
        Frames(0.5f);
        Assert.Equal(0f, Find(PointGameScene.GatePages).transform.localPosition.x);
        Assert.True(Find(Panel + "SelectedPanelTip/Bg0/White").activeSelf);
    }

    [Fact]
    public void EnteringAPassedGateHidesTheScreenAndOpensIt()
    {
        PointGameDataMgr.Instance.passGateIndex[0] = 3;
        StartScene();
        PointGameScene.Command("gate 2");
        Assert.Equal(2, PointGameDataMgr.Instance.curGateIndex);
        Assert.False(Find(Panel.TrimEnd('/')).activeSelf);
        Assert.Contains("Play audio_normalClick at volume 1\nOpenPointGameCanvas 2", output.ToString());
    }

    [Fact]
    public void ALockedGateTakesNoPress()
    {
        StartScene();
        PointGameScene.Command("gate 2");
        Assert.True(Find(Panel.TrimEnd('/')).activeSelf);
        Assert.DoesNotContain("OpenPointGameCanvas", output.ToString());
        Assert.Equal(1, PointGameDataMgr.Instance.curGateIndex);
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
        PointGameScene.Command("click " + Chapters + "2");
        PointGameScene.Command("gate 1");
        PointGameDataMgr.Instance.passGateIndex[1] = 2;
        PointGameScene.Command("send OpenPointUICanvas");
        Assert.True(Find(Panel.TrimEnd('/')).activeSelf);
        Assert.Equal("第二章", Text(Title).text);
        Assert.Equal("1/240", Text(Chapters + "2/Txt_PassTip").text);
        Assert.True(Gate(1).transform.Find("Img_Pass").gameObject.activeSelf);
        Assert.True(Gate(2).GetComponent<Button>().interactable);
    }

    [Fact]
    public void TipCanvasOpensAndGoesBackToTheGate()
    {
        StartScene();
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
        Assert.Contains("Play audio_timer at volume 0.5\nPlay audio_divZero at volume 1", output.ToString());
    }

    [Fact]
    public void ASilentAudioMgrPlaysNothing()
    {
        StartScene();
        AudioMgr.Instance.isAudioCanPlay = false;
        PointGameScene.Command("gate 1");
        Assert.DoesNotContain("Play ", output.ToString());
    }
}
