/*
 * Declares what a module exposes: a numeric id, a name, an icon texture and a category id.
 */
using UnityEngine;

public interface AiMIModule
{
    int GetModuleId();
    string GetModuleName();
    Texture2D GetModuleIcon();
    int GetCategoryId();
}
