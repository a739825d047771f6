namespace VellaTia
{
    /// <summary>
    /// OC mailbox commands (MSR 0x150). Reads are even and their writes the next odd number, as
    /// the CPU classes send them: 0x10/0x11 read and write a domain's ratio limit (low byte),
    /// 0x1C/0x1D a core's ratio. RatioStatus is the capability query.
    /// </summary>
    public static class OCMailboxAddr
    {
        public const uint RatioStatus = 0x01;
        public const uint RatioLimit = 0x10;
        public const uint RatioLimit2 = 0x11;
        public const uint CoreRatioRead = 0x1C;
        public const uint CoreRatioWrite = 0x1D;
    }
}
