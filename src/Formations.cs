/*
 * Defines the formation shapes and maps each one to a prefab loaded from the Resources folder
 * Formations/9. LoadFormations must run before GetFormation, since until then there is no
 * dictionary to read.
 */
using System.Collections.Generic;
using UnityEngine;

public enum formationType
{
    Diamond_9,
    Triangle_9,
    Rhombus_9,
    X_9,
    Cross_9,
    Circle_9,
}

public class Formations
{
    /// <summary>
    /// Array order is the order in which the player cycles through the shapes.
    /// </summary>
    public formationType[] formations9 = { formationType.Diamond_9, 
                                           formationType.Triangle_9,
                                           formationType.Rhombus_9,
                                           formationType.X_9,
                                           formationType.Cross_9,
                                           formationType.Circle_9
    };

    Dictionary<formationType, GameObject> formationDefs;

    public void LoadFormations()
    {
        // Each call builds a fresh dictionary, so calling again reloads the prefabs instead of
        // hitting duplicate keys in Add.
        formationDefs = new Dictionary<formationType, GameObject>();
        // Resources.Load returns null for a missing asset, and that null would be stored as the
        // shape's prefab.
        formationDefs.Add(formationType.Diamond_9, Resources.Load<GameObject>("Formations/9/" + "Formation_9_Diamond"));
        formationDefs.Add(formationType.Triangle_9, Resources.Load<GameObject>("Formations/9/" + "Formation_9_Triangle"));
        formationDefs.Add(formationType.Rhombus_9, Resources.Load<GameObject>("Formations/9/" + "Formation_9_Rhombus"));
        formationDefs.Add(formationType.X_9, Resources.Load<GameObject>("Formations/9/" + "Formation_9_X"));
        formationDefs.Add(formationType.Cross_9, Resources.Load<GameObject>("Formations/9/" + "Formation_9_Cross"));
        formationDefs.Add(formationType.Circle_9, Resources.Load<GameObject>("Formations/9/" + "Formation_9_Circle"));
    }

    public GameObject GetFormation(formationType type)
    {
        // A type with no entry throws KeyNotFoundException.
        return formationDefs[type];
    }
}
