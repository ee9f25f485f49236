-- Schema read by the Individual Student CAM Report page, with a small sample data set.
drop table if exists mark, test, subject, semester, student, branch, degree, college;

create table college (college_code text primary key, college_name text not null);
create table degree (degree_code text primary key, college_code text not null references college, degree_name text not null);
create table branch (branch_code text primary key, degree_code text not null references degree, branch_name text not null, semesters int not null);
create table student (roll_no text primary key, reg_no text not null, stud_name text not null, stud_type text not null,
    batch_year int not null, branch_code text not null references branch, section text not null, adm_date date not null, mode text not null);
create table semester (branch_code text references branch, batch_year int, semester int, start_date date not null,
    primary key (branch_code, batch_year, semester));
create table subject (subject_no int primary key, branch_code text not null references branch, batch_year int not null, semester int not null,
    subject_code text not null, subject_name text not null);
create table test (test_no int primary key, branch_code text not null references branch, batch_year int not null, semester int not null,
    test_name text not null, max_mark int not null);
create table mark (test_no int references test, subject_no int references subject, roll_no text references student, marks int not null,
    primary key (test_no, subject_no, roll_no));

insert into college values ('C1', 'Engineering College'), ('C2', 'Arts and Science College');
insert into degree values ('D1', 'C1', 'B.E.'), ('D2', 'C2', 'B.Sc.');
insert into branch values ('CSE', 'D1', 'Computer Science', 8), ('ECE', 'D1', 'Electronics', 8), ('PHY', 'D2', 'Physics', 6);
insert into student values
    ('24CS001', '7124001', 'Arun Kumar', 'Day Scholar', 2024, 'CSE', 'A', '2024-07-01', 'Regular'),
    ('24CS002', '7124002', 'Bala Murugan', 'Hosteller', 2024, 'CSE', 'A', '2024-07-02', 'Regular'),
    ('24CS003', '7124003', 'Charles David', 'Day Scholar', 2024, 'CSE', 'B', '2024-07-03', 'Lateral'),
    ('23CS001', '7123001', 'Deepa Rani', 'Hosteller', 2023, 'CSE', 'A', '2023-07-05', 'Regular');
insert into semester values ('CSE', 2024, 1, '2024-07-15'), ('CSE', 2023, 1, '2023-07-17'), ('ECE', 2024, 1, '2024-07-15');
insert into subject values
    (1, 'CSE', 2024, 1, 'MA101', 'Engineering Mathematics'),
    (2, 'CSE', 2024, 1, 'CS101', 'Programming in C'),
    (3, 'CSE', 2024, 1, 'CS102', 'Digital Logic'),
    (4, 'ECE', 2024, 1, 'EC101', 'Circuit Theory');
insert into test values (1, 'CSE', 2024, 1, 'CAT 1', 50), (2, 'CSE', 2024, 1, 'CAT 2', 50), (3, 'ECE', 2024, 1, 'CAT 1', 50);
insert into mark values
    (1, 1, '24CS001', 40), (1, 2, '24CS001', 35), (1, 3, '24CS001', 45), (2, 1, '24CS001', 42), (2, 2, '24CS001', 38),
    (1, 1, '24CS002', 30), (1, 2, '24CS002', 25), (1, 3, '24CS002', 20), (2, 1, '24CS002', 33), (2, 2, '24CS002', 29), (2, 3, '24CS002', 41),
    (1, 1, '24CS003', 44), (1, 2, '24CS003', 41), (1, 3, '24CS003', 39), (2, 1, '24CS003', 46), (2, 2, '24CS003', 40), (2, 3, '24CS003', 43);
