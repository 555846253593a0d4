// The client side of the protocol: it holds no types, but files name it in a using alias.
namespace Coherent.Supremacy.Client
{
}
