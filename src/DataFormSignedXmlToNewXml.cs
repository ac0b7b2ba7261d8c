/*
 * Plain holder of a name and two string values, with no behaviour.
 */
namespace Cynotra
{
    class DataFormSignedXmlToNewXml
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Value1 { get; set; }
    }
}
