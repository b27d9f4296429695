namespace Calvirix.Edi.Bin
{
}
