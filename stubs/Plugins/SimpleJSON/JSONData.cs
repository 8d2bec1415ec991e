// Stand-in for SimpleJSON's JSONData: a string, number or boolean value.
namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        string value;
        readonly bool isString;

        public JSONData(string aData) : this(aData, true) { }
        internal JSONData(string aData, bool quoted) { value = aData; isString = quoted; }

        public override string Value { get => value; set => this.value = value; }
        public override string ToString() => isString ? Quote(value) : value;
    }
}
