// Stand-in for ootii Message Dispatcher (com.ootii.Messages): not the real package. Only the namespace is used.
namespace com.ootii.Messages
{
	public static class MessageDispatcher
	{
	}
}
