using System;

namespace DORLATO.Dashboard.Library
{
 /// <summary>
 /// Waiting content.
 /// </summary>
 internal sealed class CompositeKey
 {
  private string label;
  private object payload;

  /// <summary>
  /// Gets the content.
  /// </summary>
  /// <returns>The content.</returns>
  public string GetLabel()
  {
   return label;
  }

  /// <summary>
  /// Sets the content.
  /// </summary>
  /// <param name="value">The content.</param>
  public void SetLabel(string value)
  {
   label = value;
  }

  /// <summary>
  /// Gets the opaque.
  /// </summary>
  /// <returns>The opaque.</returns>
  public object GetPayload()
  {
   return payload;
  }

  /// <summary>
  /// Sets the opaque.
  /// </summary>
  /// <param name="value">The opaque.</param>
  public void SetPayload(object value)
  {
   payload = value;
  }

  /// <summary>
  /// Gets the hash code.
  /// </summary>
  public override int GetHashCode()
  {
   // Null parts count as 0 and the two hashes are added, so keys with swapped hash values collide;
   // this is allowed because Equals still compares both parts.
   int result = 0;
   if (GetLabel() != null)
   {
    result = GetLabel().GetHashCode();
   }
   if (GetPayload() != null)
   {
    result += GetPayload().GetHashCode();
   }
   return result;
  }

  /// <summary>
  /// Indicates whether this instance and a specified object are equal.
  /// </summary>
  /// <param name="obj">Another object to compare to.</param>
  /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
  public override bool Equals(object obj)
  {
   CompositeKey wait = obj as CompositeKey;
   if (null == wait)
   {
    return false;
   }
   // Label uses ordinal string equality and payload uses object.Equals, so two nulls are equal;
   // this matches the null handling in GetHashCode.
   return wait.GetLabel() == GetLabel() && object.Equals(wait.GetPayload(), GetPayload());
  }
 }
}
