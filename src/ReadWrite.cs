/*
 * Reads an object into a StringBuilder.
 */
using System.Text;

public interface ReadWrite
{
    StringBuilder ReadObject();
}
