/*
 * Splits a text blob into rows on any line ending, then splits each row into fields. It also joins
 * rows back into pipe-delimited text. The parsing delimiter is taken from the first row: a pipe if
 * that row contains one, otherwise a comma. The writers always emit pipes and end every row with a
 * newline.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class CSVFileParserService
{
    public CSVFileParserService()
    {
    }

    public List<string[]> GetRowDataListFromDataString(string dataString, bool ignoreFirst = true)
    {
        string[] unparsedRows = GetUnparsedRowsFromDataString(dataString);
        List<string[]> result = new List<string[]>();
        char fieldSplitString = ',';
        if (unparsedRows.Length > 0)
        {
            // Only the first row decides the delimiter. For example, a header "id|name" makes
            // every row split on '|', even rows that contain commas.
            if (unparsedRows[0].IndexOf('|') != -1)
            {
                fieldSplitString = '|';
            }
        }
        int cout = ignoreFirst ? 1 : 0;
        for (int i = cout; i < unparsedRows.Length; i++)
        {
            string[] values = unparsedRows[i].Split(fieldSplitString);
            // Rows without a delimiter are kept as one-element arrays. Blank rows are dropped,
            // including the empty string left by a trailing newline, so output of the writers
            // below parses back without an extra row.
            if (values.Length > 1)
                result.Add(values);
            else if (!string.IsNullOrEmpty(unparsedRows[i]))
                result.Add(new string[] { unparsedRows[i] });
        }
        return result;
    }

    public string[] GetUnparsedRowsFromDataString(string dataString)
    {
        // CRLF must be replaced before lone CR, otherwise "a\r\nb" would become "a\n\nb" and gain
        // a blank row.
        dataString = dataString.Replace("\r\n", "\n");
        dataString = dataString.Replace("\r", "\n");
        return dataString.Split(new char[] { '\n' });
    }

    public string GetDataStringFromRowDataList(List<string[]> list)
    {
        StringBuilder builder = new StringBuilder();

        foreach (string[] currentRow in list)
        {
            builder.Append(string.Join("|", currentRow)).Append('\n');
        }

        return builder.ToString();
    }

    public string GetDataStringFromRowDataList(string[] stringArray)
    {
        StringBuilder builder = new StringBuilder();

        builder.Append(string.Join("|", stringArray)).Append('\n');

        return builder.ToString();
    }
}
