namespace VellaTia
{
    public static class BrilaTec
    {
        /// <summary>
        /// Size of the per-core tables; the largest CPUs handled here (two processor groups of
        /// 64 logical processors) stay below it.
        /// </summary>
        public const int MAXCPUCORES = 128;
    }
}
