/*
 * Loads comma-separated text into a list of rows, each row split into string cells, from either a
 * Resources asset name or a TextAsset, and then returns cells by zero-based row and column. Each
 * Init call clears earlier data first. Splitting is a plain comma split, so quoted fields that
 * contain commas are broken apart.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class ExcelReadScript
{

    // CSVファイルが入る変数
    private TextAsset csvFile;
    // データが入る変数
    private List<string[]> csvDatas = new List<string[]>();

    public void InitExcelRead(string fileName)
    {

        // CSVファイルを読み取る
        // 読み取れなかったら読み込まない
        csvDatas.Clear();
        csvFile = Resources.Load(fileName) as TextAsset;  // CSVファイルを読み取る
        StringReader reader = new StringReader(csvFile.text);// CSVの中身を文字列から読み込む
        Debug.Log(reader);
        // reader.Peekが-1になるまで繰り返す
        while(reader.Peek() != -1)
        {
            string line = reader.ReadLine(); // 一行ずつ読み込む
            // ReadLine strips line endings, and a blank line becomes a one-element array holding
            // an empty string, so blank lines still count as rows.
            csvDatas.Add(line.Split(',')); // カンマ区切りで分割した後にListに入れる

        }
    }
    public void InitExcelRead(TextAsset fileCSV)
    {
        // CSVファイルを読み取る
        // 読み取れなかったら読み込まない
        csvDatas.Clear();
        StringReader reader = new StringReader(fileCSV.text); // CSVの中身を文字列から読み込む
        // reader.Peekが-1になるまで繰り返す
        while (reader.Peek() != -1)
        {
            string line = reader.ReadLine(); // 一行ずつ読み込む
            csvDatas.Add(line.Split(',')); // カンマ区切りで分割した後にListに入れる

        }
    }

    //指定行列の文字列のデータを返す
    public string GetDataAsString(int row,int column)
    {
        // Indices count every line, including any header line; indices out of range throw.
        return csvDatas[row][column];
    }

    //指定行列の整数型データを返す
    public int GetDataAsInteger(int row, int column)
    {
        // int.Parse throws a FormatException on non-numeric text such as "abc" or an empty cell.
        return int.Parse(csvDatas[row][column]);
    }

    //指定行列のブール型のデータを返す、TRUEは１、FALSEは０になる
    public bool GetDataAsBoolean(int row, int column)
    {
        // Only the exact text "1" is true; "TRUE", " 1" and "0" all return false.
        if(csvDatas[row][column] == "1")
        {
            return true;
        }
        return false;
    }

    //excelの要素数を求める、行
    public int GetNumberOfRow()
    {
        return csvDatas.Count;
    }

    //excelの要素数を求める、列
    public int GetNumberOfColumn(int row=0)
    {
        // Rows can differ in length because each line is split on its own; by default this
        // measures row 0.
        return csvDatas[row].Length;
    }
}
