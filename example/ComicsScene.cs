// Builds the scene as its scene file would hold it: the comic's canvas and frames, a button back to the menu.
using UnityEngine;

public static class ComicsScene
{
    public static void Build()
    {
        Comics comics = Make.Add<Comics>("Comics");
        ComicsController controller = comics.gameObject.AddComponent<ComicsController>();
        comics.ComicsCanvas = Make.Object("ComicsCanvas");
        comics.ComicsFrame1 = Make.Object("ComicsFrame1", comics.ComicsCanvas.transform);
        comics.ComicsFrame2 = Make.Object("ComicsFrame2", comics.ComicsCanvas.transform);
        comics.ComicsFrame3 = Make.Object("ComicsFrame3", comics.ComicsCanvas.transform);
        comics.ComicsFrame4 = Make.Object("ComicsFrame4", comics.ComicsCanvas.transform);
        comics.ComicsFrame5 = Make.Object("ComicsFrame5", comics.ComicsCanvas.transform);
        Make.Button("Menu", comics.ComicsCanvas.transform, controller.LoadMainMenu);
    }
}
