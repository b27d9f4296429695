using Calvirix.Apps.HipaaGen.Customer.CalvirixDefault;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.AzureImpl
{
    public partial class Azure837 : I837Reader
    {
    }
}
