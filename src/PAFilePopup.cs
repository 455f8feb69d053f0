/*
 * A PropertyAttribute carrying a folder path and an asset type; VehiclePartData and NewTrophyData
 * put it on their prefabPath fields.
 */
using UnityEngine;
using System;

public class PAFilePopup : PropertyAttribute
{
    #region FIELDS

    public Type type;
    public string path = string.Empty;

    #endregion

    #region METHODS

    public PAFilePopup(string path, Type type)
    {
        this.path = path;
        this.type = type;
    }

    #endregion
}
