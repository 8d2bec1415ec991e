// Stand-in for SimpleJSON's JSONLazyCreator: what a missing key, index or JSON null reads as (== null, Value "").
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        public override string ToString() => "";
    }
}
