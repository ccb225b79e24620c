/*
 * Rebuilds a string from an int array. The first element is the starting key; each later element
 * is XORed with abs(sin(previous element)) × 100000, and the result's bytes are appended as
 * characters, low byte first.
 */
using System;
using System.Text;

public static class ZCustomDecrypt {
    public static string CustomDecrypt(int[] data) {
        StringBuilder sb = new StringBuilder();
        int index = 0;
        int key = data[index++];
        int c;
        // A 0 element ends the loop. An array without a 0 runs past its end and throws.
        while ((c = data[index++]) != 0) {
            int k = (int)Math.Abs(Math.Sin(key) * 100000);
            int r = c ^ k;
            key = c;

            while (r > 0) {
                sb.Append((char)(r & 0xFF));
                r /= 0x100;
            }
        }

        return sb.ToString();
    }
}
