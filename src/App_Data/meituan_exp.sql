-- The tables of the database meituan_exp, with the columns that the pages read and write.
create table evaluator_info (evaluator nvarchar(50) not null, password nvarchar(50) not null);
create table user_survey_uid (u_id int not null);
create table comment_exp (u_id int not null, comment nvarchar(2000), star int, date datetime);
create table user_survey_result (evaluator nvarchar(50) not null, u_id int not null, score int not null);
