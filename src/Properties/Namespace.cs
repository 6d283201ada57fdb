// The namespace of the project's settings and resources, which DbProcessHelper imports.
namespace dbprocessUI.Properties
{
}
