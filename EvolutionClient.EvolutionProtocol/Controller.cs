/*
 * Runs a batch of command frames against a panel through a TransactionEvolutionDriver.
 * ExecuteAllCommands checks that vid, pid, a driver and at least one command are present, opens
 * the connection, sends each command's frame in list order, stops at the first false answer or
 * exception, then closes. Messages is rebuilt on every run and holds one line per failure for the
 * UI. ExecuteCommand sends a single frame without that check, open or close step.
 */
using EvolutionProtocolDomain.Interfaces;
using System.Collections.Generic;
using System;
using HelloEvolutionDriver.Transaction;

namespace EvolutionClient.EvolutionProtocol
{
    public class Controller
    {
        /// <summary>
        /// Both vid and pid must be non-blank before ExecuteAllCommands will open a connection;
        /// they are passed to the driver's Open unchanged.
        /// </summary>
        public string vid;
        public string pid;

        // LIST OF COMMANDS
        public List<ICommandData> OperationsToExecute { get; set; }

        //TRANSACTION EVOLUTION
        public TransactionEvolutionDriver transaction { get; set; }

        //USED TO SHOW MESSAGES ON UI
        public List<string> Messages { get; set; }

        //CONSTRUCTORS
        public Controller()
        {
            Messages = new List<string>();
            this.InitTransactionEvolutionDriver();
        }

        public Controller(string _vid, string _pid)
        {
            Messages = new List<string>();
            this.InitTransactionEvolutionDriver();
            this.pid = _pid;
            this.vid = _vid;
        }

        public Controller(string _vid, string _pid, List<ICommandData> operations)
        {
            Messages = new List<string>();
            // The driver setup runs first because it replaces OperationsToExecute with a new empty
            // list, which would discard the operations if assigned before it.
            this.InitTransactionEvolutionDriver();
            this.pid = _pid;
            this.vid = _vid;
            // A null or empty list is ignored, so OperationsToExecute stays the empty list and a
            // later run fails the requirement check.
            if (operations != null && operations.Count > 0)
            {
                this.OperationsToExecute = operations;
            }
        }

        public Controller(List<ICommandData> operations)
        {
            this.InitTransactionEvolutionDriver();
            if (operations != null && operations.Count > 0)
            {
                this.OperationsToExecute = operations;
            }
        }

        //Execute command on protocol
        public bool ExecuteAllCommands()
        {
            // Stays true only if every frame returns true. With three commands where the second
            // returns false, the third is never sent, one message names the second's query type,
            // and false is returned.
            bool operationOk = true;
            Messages = new List<string>();

            // If vid, pid, the driver or the command list is missing, nothing is opened and the
            // run fails with a message.
            if (CheckExecuteAllRequeriments())
            {
                // FIRST OPEN THE CONNECTION
                if (transaction.Open(this.vid, this.pid))
                {
                    // FOR ALL OPERATIONS TO EXECUTE
                    foreach (ICommandData command in this.OperationsToExecute)
                    {
                        try
                        {
                            // One false answer ends the run.
                            operationOk = transaction.ExecuteCommand(command.GetFrame(), command.GetNeedAnswer());
                            if (!operationOk)
                            {
                                Messages.Add(string.Format("Error at panel executing command type {0}.", command.GetQueryType()));
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Messages.Add(string.Format("Error executing command type {0}. \r\n\r\n Error:{1}", command.GetQueryType(), ex.Message));
                            operationOk = false;
                            break;
                        }

                    }// END FOR ALL OPERATIONS
                    // Exceptions are caught inside the loop, so Close is still reached after a
                    // failed command.
                    transaction.Close();
                }
                else
                {
                    Messages.Add("There was problems connecting to Panel");
                    operationOk = false;
                }
            }
            else
            {
                Messages.Add("There was nothing to send to Panel: vid, pid or commands are missing");
                operationOk = false;
            }

            return operationOk;
        }

        public bool ExecuteCommand(ICommandData command, bool needAnswer)
        {
            // Calls the driver directly: no requirement check, no Open or Close, nothing added to
            // Messages, and exceptions reach the caller.
            return transaction.ExecuteCommand(command.GetFrame(), needAnswer);
        }

        //CHECK IF IT IS POSSIBLE TO EXECUTE ALL COMMANDS
        private bool CheckExecuteAllRequeriments()
        {
            // Every condition is tested; any single missing item makes the result false.
            bool checkOk = true;

            // CHECK VID AND PID
            if (string.IsNullOrWhiteSpace(pid) || string.IsNullOrWhiteSpace(vid))
            {
                checkOk = false;
            }

            if (transaction == null)
            {
                checkOk = false;
            }

            if (OperationsToExecute == null || OperationsToExecute.Count == 0)
            {
                checkOk = false;
            }

            return checkOk;
        }

        /// <summary>
        /// Gives each Controller its own driver and an empty command list; every constructor calls
        /// this first.
        /// </summary>
        private void InitTransactionEvolutionDriver()
        {
            transaction = new TransactionEvolutionDriver();
            this.OperationsToExecute = new List<ICommandData>();
        }

    }
}
