/*
 * Shared tuning values for the field, timing and map generation, read as static fields by the
 * game, map and generator code.
 */
namespace SylaVio.CameTheBox
{
    public class CBConstants
    {

        public static float mapOffsetX = 0.979f;
        public static float mapOffsetY = 1.92f;

        public static int fieldWidth = 9;
        /// <summary>
        /// Integer division of the 9-wide field gives 4, both here and for centerField, and the
        /// value is computed once when the class is initialized.
        /// </summary>
        public static int halfFieldWidth = fieldWidth / 2;
        public static int centerField = fieldWidth / 2;

        public static int obstacleIndexIgnore = -1;

        public static float timeOutDuration = 6f;

        public static int maxBackSteps = 3;

        public static int generatorTileCount = 8;

        public static int startGameField = 12;

        public static int maxTileCountOnLevel = 20;

        public static int tileCountGenerate = 6;

        public static int leftVehicleMoveStart = -6;
        public static int rightVehicleMoveStart = 15;

    }
}
