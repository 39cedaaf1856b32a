namespace ManipulandoXML { public class ItemErroMock { } }
