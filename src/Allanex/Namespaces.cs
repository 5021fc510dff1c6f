// Namespaces the game's files import that hold no type of their own yet.

namespace Allanex.Logic
{
}

namespace Allanex.DB
{
}

namespace Allanex.UI
{
}

namespace Allanex.UI.Binding
{
}

namespace Allanex.UI.Game
{
}

namespace Allanex.TFSDK
{
}
