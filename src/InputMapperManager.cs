/*
 * Binds action keys to user-chosen input strings and, on any frame with a key press, turns the
 * typed characters into an action and raises OnKeyDown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputMapperManager : Singleton<InputMapperManager>
{
    public enum KeysRequired
    {
        None,
        Interact,
        Key1,
        Key2,
        Key3,
        Key4,
        Key5
    }

    public Dictionary<KeysRequired, string> KeyDictionary;

    public Action<KeysRequired> OnKeyDown;

    protected override void Awake()
    {
        base.Awake();

        KeyDictionary = new Dictionary<KeysRequired, string>();
    }

    private void Update()
    {
        if (Input.anyKeyDown)
        {
            // Keys that type no characters give an empty string, which matches no binding because
            // HookupKey rejects empty values.
            var requiredKey = GetKeyFromInput(Input.inputString);
            if (requiredKey != KeysRequired.None)
                OnKeyDown?.Invoke(requiredKey);
        }
    }

    public void Reset()
    {
        KeyDictionary.Clear();
    }

    public bool HookupKey(KeysRequired key, string value)
    {
        // Bindings are unique: a trimmed value is refused if it is empty or already bound to any
        // action, including this one.
        value = value.Trim();
        
        // is a mapped key
        if (string.IsNullOrEmpty(value) || GetKeyFromInput(value) != KeysRequired.None)
        {
            return false;
        }

        if (!KeyDictionary.ContainsKey(key))
        {
            KeyDictionary.Add(key, string.Empty);
        }
        KeyDictionary[key] = value;
        
        return true;
    }

    private KeysRequired GetKeyFromInput(string value)
    {
        value = value.Trim();
        foreach (KeyValuePair<KeysRequired, string> item in KeyDictionary)
        {
            // string.Compare is case-sensitive, so "a" and "A" are distinct bindings.
            if (string.Compare(item.Value, value) == 0)
            {
                return item.Key;
            }
        }
        return KeysRequired.None;
    }

}
