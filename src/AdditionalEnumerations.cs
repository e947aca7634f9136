/*
 * Three enumerations whose members take implicit values counting from zero in declaration order;
 * two carry the Serializable attribute.
 */
namespace torsalin
{
    public enum tunedirection
    {
        up,

        middle,

        down,
    }

    /// <summary>
    /// Reordering or inserting members changes the numeric values held by any serialized data.
    /// </summary>
    [System.SerializableAttribute()]
    public enum unitlisttype
    {

        step,

        heterodyne,

        wavelength,

        oscilloscope,

        gridspacing,

        linespacing
    }

    [System.SerializableAttribute()]
    public enum unitofmeasure
    {

        THz,

        GHz,

        MHz,

        KHz,

        Hz,
        
        nm,

        um,

        channel,

        channelstep,

        points,

        pm
    }
}
