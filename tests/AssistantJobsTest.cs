/*
 * Checks the assistant's dialog in the Adventure scene. Pressing its button plays a queue of
 * talks, each a text line with a voice clip, and skip steps to the next one. After the last talk
 * the dialog closes and the assistant's animator is set to hide. The second test checks that the
 * dialog box width follows its label and that the fade overlay fades out and switches itself off.
 */
using SylaVio.Adventure;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AssistantJobsTest : HostTest
{
    const string Assistant = "GamePlayCanvas/Assistant", Dialog = Assistant + "/dialog";

    string Said()
    {
        // Returns null while the dialog object is inactive, so a closed dialog is told apart from
        // an empty line.
        return Find(Dialog).activeSelf ? Find(Dialog + "/label").GetComponent<Text>().text : null;
    }

    [Fact]
    public void Assistant_TalksInOrderSkipsEndsHiddenOncePerName()
    {
        Start(Scenes.Adventure);
        AudioSource voice = Find(Assistant).GetComponent<AudioSource>();
        Assert.Null(Said());
        // The first press shows the hello line after a second with its clip playing. Each skip
        // moves on to the next talk, and the skip after the last one closes the dialog, stops the
        // voice and flips the animator from show to hide.
        Do("click GamePlayCanvas/assistantButton");
        Run(1f);
        Assert.Equal("Привет! Я помогу тебе.", Said());
        Assert.True(voice.isPlaying);
        Assert.Equal("assistantHello", voice.clip.name);
        Do("click " + Dialog + "/skip");
        Run(1f);
        Assert.Equal("Нажимай на предметы, чтобы осмотреть их.", Said());
        Assert.Equal("assistantTap", voice.clip.name);
        Do("click " + Dialog + "/skip");
        Run(1f);
        Assert.Null(Said());
        Assert.False(voice.isPlaying);
        Assert.True(Find(Assistant).GetComponent<Animator>().GetBool("hide"));
        Assert.False(Find(Assistant).GetComponent<Animator>().GetBool("show"));
        Assert.DoesNotContain("Exception", log.ToString());

        // After the scene starts again, a press shows nothing, because with play-once on the talks
        // already heard are not repeated.
        Start(Scenes.Adventure);
        Do("click GamePlayCanvas/assistantButton");
        Run(1f);
        Assert.Null(Said());

        // Without play-once, every press plays all the talks again.
        Find(Assistant).GetComponent<AssistantTalkStrategy>().playOneTine = false;
        for (int i = 0; i < 2; i++)
        {
            Do("click GamePlayCanvas/assistantButton");
            Run(1f);
            Assert.Equal("Привет! Я помогу тебе.", Said());
            Do("click " + Dialog + "/skip");
            Run(1f);
            Do("click " + Dialog + "/skip");
            Run(1f);
            Assert.Null(Said());
        }
    }

    [Fact]
    public void UiHelpers_TextLayoutFollowsTextAndFilmFadesOut()
    {
        Start(Scenes.Adventure);
        LayoutElement box = Find(Dialog).GetComponent<LayoutElement>();
        Do("click GamePlayCanvas/assistantButton");
        Run(1f);
        Text label = Find(Dialog + "/label").GetComponent<Text>();
        float first = box.preferredWidth;
        // The box is always 40 wider than the label's preferred width, so a longer second line
        // widens it.
        Assert.Equal(40 + label.preferredWidth, first);
        Do("click " + Dialog + "/skip");
        Run(1f);
        Assert.True(box.preferredWidth > first);
        Assert.Equal(40 + label.preferredWidth, box.preferredWidth);

        Image fade = Find("GamePlayCanvas/fade").GetComponent<Image>();
        Run(1f);
        Assert.Equal(1f, fade.color.a);
        // The fade stays fully opaque until StartAlpha is sent. A second later its alpha is
        // between 0.3 and 0.7, and 2.5 s after the start it has deactivated its object.
        Do("send GamePlayCanvas/fade StartAlpha");
        Run(1f);
        Assert.InRange(fade.color.a, 0.3f, 0.7f);
        Assert.True(fade.gameObject.activeSelf);
        Run(1.5f);
        Assert.False(fade.gameObject.activeSelf);
    }
}
