/*
 * Loads the upgrade table from a CSV at Start. Each row becomes a Parameter.Upgrade, which goes to
 * the UpgradeParameter singleton through SetUpgradeParameter. Any exception while reading or
 * converting a row is logged with the file path and then rethrown, so rows before the failing one
 * have already been handed over.
 */
using System;
using UnityEngine;
namespace Data
{
    public class ReadUpgradeParameter : MonoBehaviour
    {
        private void Start()
        {
            ReadParameter();
        }
        private static void ShowError(string filePath)
        {
            Debug.LogError("File " + filePath + ".csv không tồn tại hoặc dữ liệu không đúng định dạng!");
        }
        private void ReadParameter()
        {
            string filePath = Constant.FilePath.UpgradeParameter;
            try
            {
                var upgradeParam = CSVReader.Read(filePath);
                for (int i = 0; i < upgradeParam.Count; i++)
                {
                    var parameter = new Parameter.Upgrade();
                    // Each (int) or (string) cast unboxes the parsed cell, so a cell must already
                    // hold exactly that type; a value parsed as anything else throws
                    // InvalidCastException, which lands in the catch below.
                    parameter.id = (int) upgradeParam[i]["id"];
                    parameter.level = (int) upgradeParam[i]["level"];
                    parameter.param = (string) upgradeParam[i]["param"];
                    parameter.percent = (int) upgradeParam[i]["percent"];
                    parameter.mission = (int) upgradeParam[i]["mission"];
                    parameter.cost = (int) upgradeParam[i]["cost"];
                    parameter.name = (string) upgradeParam[i]["name"];
                    parameter.desc = (string) upgradeParam[i]["description"];
                    Singleton<Parameter.UpgradeParameter>.Instance.SetUpgradeParameter(parameter);
                }
            }
            catch (Exception)
            {
                ShowError(filePath);
                throw;
            }
        }
    }
}
