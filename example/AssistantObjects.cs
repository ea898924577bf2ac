// The assistant, the fade and the text layout placed in the adventure scene as its inspector would.
using SylaVio.Adventure;
using UnityEngine;
using UnityEngine.UI;

public static class AssistantObjects
{
    /// <summary>
    /// Place must run while GamePlayCanvas exists and is active, because GameObject.Find cannot see
    /// inactive objects. Everything built here becomes a child of that canvas.
    /// </summary>
    public static void Place()
    {
        Transform canvas = GameObject.Find("GamePlayCanvas").transform;

        AssistantPresenter presenter = Make.Add<AssistantPresenter>("Assistant", canvas);
        presenter.gameObject.AddComponent<Animator>();
        presenter.gameObject.AddComponent<AudioSource>().playOnAwake = false;
        presenter.dialogGO = Make.Object("dialog", presenter.transform);
        presenter.dialogLabel = Make.Label("label", presenter.dialogGO.transform);
        presenter.skipBbutton = Make.Button("skip", presenter.dialogGO.transform);
        // TextLayout sits on the label and links that label's Text to the dialog's LayoutElement,
        // with width and height layout both on and base sizes 40 and 20.
        TextLayout layout = presenter.dialogLabel.gameObject.AddComponent<TextLayout>();
        layout.Element = presenter.dialogGO.AddComponent<LayoutElement>();
        layout.Text = presenter.dialogLabel;
        layout.widthLayout = layout.heightLayout = true;
        layout.BaseWidth = 40;
        layout.BaseHeight = 20;
        // The dialog starts hidden.
        presenter.dialogGO.SetActive(false);

        AssistantTalkStrategy intro = presenter.gameObject.AddComponent<AssistantTalkStrategy>();
        // A component's name is its GameObject's name, so this renames the Assistant object to
        // intro.
        intro.name = "intro";
        intro.playOneTine = true;
        intro.presenter = presenter;
        intro.data = new[] {
            new AssistantTalkData(Make.Clip("assistantHello", 2f), "Привет! Я помогу тебе."),
            new AssistantTalkData(Make.Clip("assistantTap", 3f), "Нажимай на предметы, чтобы осмотреть их.") };
        // The button calls intro.Execute directly.
        Make.Button("assistantButton", canvas, intro.Execute);

        // The fade is added after the assistant and its button, so as a later sibling it draws
        // over them.
        Image fade = Make.Add<Image>("fade", canvas);
        fade.color = Color.black;
        fade.gameObject.AddComponent<FilmScript>();
    }
}
