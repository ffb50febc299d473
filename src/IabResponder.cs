/*
 * An empty subclass of IapResponder that adds no members of its own.
 */
using P31;

public class IabResponder : IapResponder {
}
