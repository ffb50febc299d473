/*
 * An empty Singleton<IapManager> subclass that declares no members of its own.
 */
using P31;

public class IapManager : Singleton<IapManager> {
}
