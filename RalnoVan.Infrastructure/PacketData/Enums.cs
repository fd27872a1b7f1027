namespace PacketData.Model.Enum
{
    /// <summary>
    /// The 802.11 frame type field.
    /// </summary>
    public enum FrameType
    {
        Management = 0,
        Control = 1,
        Data = 2,
        Extension = 3
    }

    /// <summary>
    /// The frame's type and subtype fields together, type in the high nibble.
    /// </summary>
    public enum FrameSubType
    {
        AssociationRequest = 0x00,
        AssociationResponse = 0x01,
        ReassociationRequest = 0x02,
        ReassociationResponse = 0x03,
        ProbeRequest = 0x04,
        ProbeResponse = 0x05,
        Beacon = 0x08,
        Atim = 0x09,
        Disassociation = 0x0A,
        Authentication = 0x0B,
        Deauthentication = 0x0C,
        Action = 0x0D,
        ActionNoAck = 0x0E,
        BlockAckRequest = 0x18,
        BlockAck = 0x19,
        PsPoll = 0x1A,
        Rts = 0x1B,
        Cts = 0x1C,
        Ack = 0x1D,
        CfEnd = 0x1E,
        CfEndCfAck = 0x1F,
        Data = 0x20,
        NullData = 0x24,
        QosData = 0x28,
        QosNull = 0x2C
    }

    /// <summary>
    /// What a frame is for, over its type and subtype.
    /// </summary>
    public enum FrameSuperType
    {
        Beacon,
        Probe,
        Connection,
        OtherManagement,
        Control,
        Data,
        NullData
    }

    /// <summary>
    /// The physical layer a frame was sent with.
    /// </summary>
    public enum PhyType
    {
        Unknown,
        Dsss,
        Ofdm,
        Ht,
        Vht
    }
}
