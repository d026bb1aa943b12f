// Stand-in for the maker's SDK native bridge types, global namespace as DorvaraAdsIOS names them: nothing calls through the interface.
public interface InterfaceNativeBridge
{
}

public delegate void EventCallbackDelegate(string message);
