namespace CharImportData
{
    /// <summary>
    /// Animation indices of the outfits: 1 walks or runs, 2 attacks.
    /// </summary>
    public enum AnimationType
    {
        BigAlien_Walk = 1,
        BigAlien_Attack = 2,
        Bull_Run = 1,
        Bull_SlamAttack = 2
    }
}
