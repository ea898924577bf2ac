/*
 * Serializable bundle of sample fields, with an array defaulting to three numbers.
 */
using UnityEngine;

[System.Serializable]
public class TestClass
{
    public string myString;
    public int[] myArray = { 2, 43, 12 };
    public GameObject go;
    public string go_id;
    public Vector3 somePosition;
    public Color color;
}
