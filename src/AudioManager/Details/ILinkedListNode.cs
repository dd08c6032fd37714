/*
 * Links for a doubly linked list, where each node holds its previous and next node.
 */
namespace AudioManager.Details {
	public interface ILinkedListNode
	{
		ILinkedListNode LLPrev { get; set; }
		ILinkedListNode LLNext { get; set; }
	}
}
