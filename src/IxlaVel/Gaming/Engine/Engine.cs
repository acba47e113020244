/*
 * Declares shared engine enums and the Layers constants. Most of the enums carry
 * [System.Serializable] and take implicit values in declared order, so inserting or reordering
 * members changes the stored number of every later member. SettingOption is the exception: Scale
 * is pinned to 3, so no member has the value 2, and any integer cast to it must allow for that.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace IxlaVel.Gaming.Engine
{
    #region Enums

    [System.Serializable]
    public enum SerializationType
    {
        XML,
        Binary
    }

    #endregion


    #region MessageBoxs

    [System.Serializable]
    public enum MessageBoxStyle
    {
        YesNo,
        Ok,
        OkCancel,
        YesOkNo
    }

    [System.Serializable]
    public enum MessageBoxType
    {
        Information,
        Warning,
        Error
    }

    [System.Serializable]
    public enum MessageResult
    {
        Yes, 
        No, 
        Ok, 
        Cancel
    }
    #endregion

    #region Enums
    [System.Serializable]
    public enum SearchOption
    {
        Equal,
        NotEqual,
        StartWith,
        EndWith,
        Contians,
        NotContains,
        NotStartWith,
        NotEndWith,

        Greater,
        Less,
        GreaterOrEqual,
        LessOrEqual,
        IN
    }

    public enum AxisToSet
    {
        X,
        Y,
        Z,
        XY,
        XZ,
        YZ,
        XYZ
    }

    [System.Serializable]
    public enum RotationDirection
    {
        None,
        Left,
        Right,
    }

    [System.Serializable]
    public enum ButtonType
    {
        Ray,
        Rect
    }

    [System.Serializable]
    public enum MenuExecutation
    {        
        SelectionTap,
        PitPoint,
        Both        
    }
    #endregion


    #region Predefined Layers
    /// <summary>
    /// These are Unity layer indices, not masks. 0 to 7 follow Unity's built-in layers, 26 to 31
    /// are project layers, and 31 is the highest index Unity allows. Use 1 &lt;&lt; index to build
    /// a LayerMask, so SHARING becomes 1 &lt;&lt; 30.
    /// </summary>
    [System.Serializable]
    public static class Layers
    {
        public const int DEFAULT = 0;
        public const int TRANSPARANT_FX = 1; 
        public const int IGNORE_RAY_CAST = 2; 
        public const int RESEVERD1 = 3; 
        public const int WATER = 4; 
        public const int RESEVERD2 = 5; 
        public const int RESEVERD3 = 6; 
        public const int RESEVERD4 = 7; 
            
        public const int TWO_D_MAP_OBJECT = 26;
        public const int THREE_D_OBJECT = 27;
        public const int TWO_D_OBJECT = 28;
        public const int MESSAGAE_BOX = 29;
        public const int SHARING = 30;
        public const int PROFILE_UI = 31;
    }

    #endregion


    #region Enums

    
    public enum SettingOption
    {
        None,
        Position,
        Scale = 3
    }
    public enum SettingMode
    {
        Addition, 
        Subtraction
    }

    #endregion
}
