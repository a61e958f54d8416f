// Stand-in for the ex2D sprite plug-in: its namespaces, which the game names only in using lines.
namespace ex2D { internal class Placeholder { } }
namespace ex2D.Details { internal class Placeholder { } }
namespace ex2D.Detail { internal class Placeholder { } }
namespace ex2D.Math { internal class Placeholder { } }
namespace exSpriteWorkbench { internal class Placeholder { } }
namespace exSpriteBehaviours { internal class Placeholder { } }
namespace exSpriteFSM { internal class Placeholder { } }
namespace exSpriteUI { internal class Placeholder { } }
