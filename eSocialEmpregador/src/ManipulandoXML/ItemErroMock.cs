namespace ManipulandoXML
{
    /// <summary>
    /// Element type of RetornoServicoMock.ArrayOfItemErroMock; no member is read.
    /// </summary>
    public class ItemErroMock
    {
    }
}
