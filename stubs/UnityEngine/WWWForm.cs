// Stand-in for Unity's WWWForm: fields are taken but kept nowhere (no request posts a form).

namespace UnityEngine
{
    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { }
    }
}
