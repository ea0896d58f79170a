// Imported by Chat, CommonUI and CommonView; it holds no type of its own.
namespace AccountSystem
{
}
