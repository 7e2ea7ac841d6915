/*
 * Wraps one LANGUAGE_TYPE; its default value is KOREAN, since KOREAN is 0.
 */
using UnityEngine;

public struct PrefLanguage
{
    public LANGUAGE_TYPE languageType;
}
