// Named only in a `using` line (PromoteDialogViewModel); it holds no types.
namespace bytes_value
{
}
