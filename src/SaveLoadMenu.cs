/*
 * Snapshots gameplay state into a SavedGame, stores it through SaveLoad and writes it back on
 * load. Both methods look up the objects named GameplayManager and Borodach_prefab on every call,
 * so those objects must exist in the active scene. The private AnimationEvents flag is read and
 * written through a reflected field. Loading restores every field before the OnDeserialize
 * broadcast, so receivers see the restored values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SaveLoadMenu : MonoBehaviour {

	// what is read back after a load
	public class SavedGame {
		public List<string> ItemsInInventory;
		public int currentLevel;
		public ControlTypes currentControl;
		public ArbuzState arbuzState;
		public ProdavshicaState prodavshicaState;
		/// <summary>
		/// These are plain arrays in a fixed order: position x, y, z and rotation x, y, z, w.
		/// LoadGame reads them back by index.
		/// </summary>
		public float[] borodachPosition;
		public float[] borodachRotation;
		public bool birdsEnabled;
		public bool musorkaFlipping;
	}

	// AnimationEvents keeps its flag private
	private static FieldInfo musorkaFlipping = typeof(AnimationEvents).GetField("musorka_flipping", BindingFlags.NonPublic | BindingFlags.Instance);

	public void SaveGame() {
		GameplayManager gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
		GameplayHandlers gameplayHandlers = gameplayManager.GetComponent<GameplayHandlers>();
		GameObject borodach = GameObject.Find("Borodach_prefab");
		Vector3 position = borodach.transform.position;
		Quaternion rotation = borodach.transform.rotation;

		SavedGame game = new SavedGame();
		// The list reference itself is stored. SaveLoad.SaveGame serializes it straight away, so
		// later inventory changes don't reach the save.
		game.ItemsInInventory = gameplayManager.ItemsInInventory;
		game.currentLevel = gameplayManager.currentLevel;
		game.currentControl = gameplayManager.currentControl;
		game.arbuzState = gameplayHandlers.arbuzState;
		game.prodavshicaState = gameplayHandlers.prodavshicaState;
		game.borodachPosition = new float[] { position.x, position.y, position.z };
		game.borodachRotation = new float[] { rotation.x, rotation.y, rotation.z, rotation.w };
		game.birdsEnabled = borodach.GetComponent<BorodachCollisionTriggers>().birdsEnabled;
		game.musorkaFlipping = (bool)musorkaFlipping.GetValue(borodach.GetComponent<AnimationEvents>());

		SaveLoad.SaveGame(game);
	}

	public void LoadGame() {
		GameplayManager gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
		GameplayHandlers gameplayHandlers = gameplayManager.GetComponent<GameplayHandlers>();
		GameObject borodach = GameObject.Find("Borodach_prefab");

		// Call only when SaveLoad.HasSavedGame is true.
		SavedGame game = SaveLoad.LoadGame<SavedGame>();
		gameplayManager.ItemsInInventory = game.ItemsInInventory;
		gameplayManager.currentLevel = game.currentLevel;
		gameplayManager.prevControl = game.currentControl;
		gameplayHandlers.arbuzState = game.arbuzState;
		gameplayHandlers.prodavshicaState = game.prodavshicaState;
		// A saved position array shorter than three, or a rotation array shorter than four, throws
		// IndexOutOfRangeException.
		borodach.transform.position = new Vector3(game.borodachPosition[0], game.borodachPosition[1], game.borodachPosition[2]);
		borodach.transform.rotation = new Quaternion(game.borodachRotation[0], game.borodachRotation[1], game.borodachRotation[2], game.borodachRotation[3]);
		borodach.GetComponent<BorodachCollisionTriggers>().birdsEnabled = game.birdsEnabled;
		musorkaFlipping.SetValue(borodach.GetComponent<AnimationEvents>(), game.musorkaFlipping);

		// the scene's objects rebuild themselves from the restored state
		foreach (GameObject sceneObject in FindObjectsOfType<GameObject>()) {
			// Only active objects are found, and DontRequireReceiver skips objects without an
			// OnDeserialize method without raising an error.
			sceneObject.SendMessage("OnDeserialize", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
