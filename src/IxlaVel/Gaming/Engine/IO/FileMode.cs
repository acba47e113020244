/*
 * Declares a three-member FileMode enum whose values run 0 to 2 in declared order.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace IxlaVel.Gaming.Engine.IO
{
    public enum FileMode
    {
        CreateOverwirte,
        Append,
        Open
    }

}
