// Stand-in for the ArabicSupport plug-in: only its namespace, which TG_Transition imports.
// A namespace needs a type to exist in the assembly, so this placeholder holds it.
namespace ArabicSupport { internal static class Placeholder { } }
