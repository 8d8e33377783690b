/// <summary>
/// Enumeration of eight account names, numbered zero through seven in declaration order.
/// </summary>
public enum AccountName
{
    JalvaNex,
    GarleTec,
    BrameFen,
    TalriZa,
    BrataLio,
    SelvaLin,
    RenbeBex,
    SyvaDor
}
