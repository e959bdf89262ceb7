-- Stand-in for the results database that the planning system writes: the tables and columns that
-- the wizard's queries read, with two models of one type, one model of another type, several
-- cases and two runs of one case. Run with: sqlcmd -S (local) -E -i CaseComparisonSample.sql
CREATE DATABASE CaseComparisonSample;
GO
USE CaseComparisonSample;
GO

CREATE TABLE PrModelType (ModelTypeID int PRIMARY KEY, Description nvarchar(50) NOT NULL);
CREATE TABLE PrSolutionStatus (StatusID int PRIMARY KEY, Description nvarchar(50) NOT NULL);
CREATE TABLE PrSolution (SolutionID int PRIMARY KEY, DateTime datetime NOT NULL, UserName nvarchar(100) NOT NULL, MachineName nvarchar(100) NOT NULL);
CREATE TABLE prModel (ModelID int PRIMARY KEY, SolutionID int NOT NULL REFERENCES PrSolution (SolutionID), ModelTypeID int NOT NULL REFERENCES PrModelType (ModelTypeID), ModelName nvarchar(100) NOT NULL, HomeDirectory nvarchar(260) NOT NULL);
CREATE TABLE prCase (SolutionID int NOT NULL REFERENCES PrSolution (SolutionID), CaseID int NOT NULL, Description nvarchar(100) NOT NULL, ObjectiveFunction float NULL, SolutionStatus int NOT NULL REFERENCES PrSolutionStatus (StatusID), PRIMARY KEY (SolutionID, CaseID));
GO

INSERT INTO PrModelType VALUES (1, 'MultiPeriod'), (2, 'Standard');
INSERT INTO PrSolutionStatus VALUES (1, 'Optimal'), (2, 'Infeasible');
INSERT INTO PrSolution VALUES
    (1, '2026-11-02T08:00:00', 'PLANT\planner1', 'PC-01'),
    (2, '2026-11-16T09:30:00', 'PLANT\planner1', 'PC-01'),
    (3, '2026-11-10T14:00:00', 'PLANT\planner2', 'PC-02'),
    (4, '2026-11-12T10:15:00', 'PLANT\planner2', 'PC-02');
INSERT INTO prModel VALUES
    (1, 1, 1, 'Refinery', 'C:\Models'),
    (2, 2, 1, 'Refinery', 'C:\Models'),
    (3, 3, 1, 'RefineryNorth', 'C:\Models'),
    (4, 4, 2, 'Blending', 'C:\Models');
-- Case 1 of Refinery runs twice, in solutions 1 and 2.
INSERT INTO prCase VALUES
    (1, 1, 'Base', 1250000.5, 1),
    (1, 2, 'High Crude Price', 980000.25, 1),
    (2, 1, 'Base', 1262000.75, 1),
    (2, 3, 'Low Demand', 870500, 2),
    (3, 1, 'Base', 640000, 1),
    (3, 2, 'Turnaround', 512300.5, 1),
    (4, 1, 'Base', 45000, 1);
GO
