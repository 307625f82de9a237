/*
 * Carries one SQL statement and its parameters for transactional batch execution.
 */
using System.Data.SqlClient;

namespace JALVINO.Tool.DB
{
    public class DataModel
    {
        public string SqlString { get; set; }
        public SqlParameter[] Parameters { get; set; }
    }
}
