/*
 * At Start, stores serializer settings that keep type names, indent output and write Vector3 and
 * enums through converters, then registers an empty click listener.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using ZMCConst;

public class Tester : MonoBehaviour {

    public Button btnCreateData;
    public Text debug;

    public Text signInStatus;

    JsonSerializerSettings jsonSettings;

	// Use this for initialization
	void Start () {
        jsonSettings = new JsonSerializerSettings();
        jsonSettings.TypeNameHandling = TypeNameHandling.All;
        jsonSettings.Formatting = Formatting.Indented;
        jsonSettings.Converters.Add(new Vector3Converter());
        jsonSettings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());

        try {
        btnCreateData.onClick.AddListener(() => {
        });
        } catch (Exception e) {
            // Any exception thrown while registering the listener is shown in the debug text.
            debug.text = e.ToString();
        }

    }

    private void GGSignIn() {
    }
}
